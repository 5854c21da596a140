/*
 * A switch that turns on when the player touches or enters it, playing a sound and changing the
 * sprite's colour. Side contacts also set which way the player moves, and reset turns it off
 * again.
 */
using UnityEngine;

public class FinishSwitch : Block {
	
	private bool on;
	public tk2dSprite sprite;
	
	void Start ()
	{
		init();
		
		GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
		ON = false;
	}
	
	public override void reset ()
	{
		base.reset ();
		ON = false;
	}
	
	public override void onCollisionPlayer (GameObject obj, int direction)
	{
		if (obj.name.Equals("Player"))
		{
			PlayerAuto player = obj.GetComponent<PlayerAuto>();
			
			if (!player.IsDie)
			{
				// This guard matters because the ON setter plays the sound every time it is set to
				// true.
				if (!ON)
				{
					ON = true;
				}
				
				
				// A RIGHT contact sets the player's Direction to 1 and a LEFT contact sets it to
				// -1. Top and bottom contacts leave it unchanged.
				if (direction == ColliderDirection.RIGHT)
				{
					player.Direction = 1;
				}
				else if (direction == ColliderDirection.LEFT)
				{
					player.Direction = -1;
				}
			}
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag.Equals("Player") && !ON)
		{
			ON = true;
		}
	}
	
	void OnTriggerExit (Collider other)
	{
	}
	
	public bool ON
	{
		get {
			return on;
		}
		// Setting true plays the sound when sound is enabled and tints the sprite red; setting
		// false tints it blue.
		set {
			on = value;
			
			if (value)
			{
				if (GameManager.IsSound)
					audio.Play();
				
				sprite.color = new Color(1, 100.0f/255.0f, 110.0f/255.0f, 1);
			} else {
				sprite.color = new Color(70.0f/255.0f, 130.0f/255.0f, 1, 1);
			}
		}
	}
	
	public override void setProperties (XMLProperty [] properties)
	{
		float x = 0;
		float y = 0;
		float w = 1;
		float h = 1;
		
		// Starts at 1 because entry 0 is the class name that the loader used to pick the prefab.
		for (int i=1; i<properties.Length; ++i)
		{
			if (properties[i].name.Equals("x"))
				x = float.Parse(properties[i].val);
			else if (properties[i].name.Equals("y"))
				y = float.Parse(properties[i].val);
			else if (properties[i].name.Equals("width"))
				w = float.Parse(properties[i].val);
			else if (properties[i].name.Equals("height"))
				h = float.Parse(properties[i].val);
		}
		
		// The stored y is negated when placed, mirroring how it is negated on save.
		transform.localPosition = new Vector3(x, -y, 0);
		
		// Only a non-default size rescales the sprite; missing width and height keep the prefab's
		// scale.
		if (w != 1 || h!=1)
		{
			GetComponent<tk2dSprite>().scale = new Vector3(w, h, 1);
		}
	}
}
