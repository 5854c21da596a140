/*
 * The level goal. It stays inactive until the finish switch is on, then loops its sprites through
 * a shrinking animation and completes the level when the player enters. Saved coordinates are
 * shifted by half a tile.
 */
using UnityEngine;

public class Finish : Block {
	
	public tk2dSprite [] sprites;
	
	void Start ()
	{
		init();
	}
	
	public override void reset ()
	{
		base.reset ();
		
		// Gives the sprites evenly staggered scales; with 4 sprites they become 0.25, 0.5, 0.75
		// and 1.
		float goal = 1.0f/sprites.Length;
		for (int i=0; i<sprites.Length; ++i)
		{
			sprites[i].scale = new Vector3((i+1)*goal, (i+1)*goal, (i+1)*goal);
		}
	}
	
	void Update ()
	{
		if (!GameMap.instance.IsFinishSwitchON)
			return;
	
		for (int i=0; i<sprites.Length; ++i)
		{
			sprites[i].scale -= Vector3.one*(Time.deltaTime*0.75f);
			// A sprite that shrinks to zero jumps back to full size, so the staggered sprites keep
			// cycling.
			if (sprites[i].scale.x <= 0)
				sprites[i].scale = new Vector3(1, 1, 1);
		}
	}
	
	/// <summary>
	/// Adds half a tile to the position and negates y; the loader subtracts that half tile again
	/// for top-level objects.
	/// </summary>
	public override XMLProperties getProperties()
	{
		return new XMLProperties(
			new XMLProperty[] {
				new XMLProperty("name", gameObject.name),
				new XMLProperty("x", (transform.localPosition.x+0.5f).ToString()),
				new XMLProperty("y", (-(transform.localPosition.y+0.5f)).ToString()),
			}
		);
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag.Equals("Player") && GameMap.instance.IsFinishSwitchON)
		{
			if (GameManager.IsSound)
				audio.Play();
		
			other.transform.parent.GetComponent<PlayerAuto>().levelComplete();
		}
	}
	
	void OnTriggerExit (Collider other)
	{
	}
}
