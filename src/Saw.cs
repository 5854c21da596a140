/*
 * A spinning hazard that kills the player on contact and can patrol between two points. fromPos
 * and toPos come in as offsets from the level file. Start picks the axis and the starting
 * direction and turns the offsets into absolute local positions. Update then spins the saw and
 * reverses it at each bound.
 */
using UnityEngine;

public class Saw : Block {
	
	public float speed = 3;
	
	public Vector2 fromPos;
	public Vector2 toPos;
	
	private Vector3 direction;
	
	private bool horizen;
	private bool move;
	
	// Use this for initialization
	void Start () {
		init();
		
		move = true;
		
		// Any nonzero x offset makes the movement horizontal, even when y offsets are also set.
		// All-zero offsets turn movement off.
		if (fromPos.x != 0 || toPos.x != 0)
		{
			horizen = true;
			
			// The sign of speed picks the starting way. Speed is made positive below, so after
			// this point only direction carries the sign.
			direction = speed > 0 ? Vector3.right : Vector3.left;
			
		} else if (fromPos.y != 0 || toPos.y != 0) {
			horizen = false;
			
			direction = speed > 0 ? Vector3.up : Vector3.down;
			
		} else if (fromPos.x == 0 && fromPos.y == 0 && toPos.x == 0 && toPos.y == 0) {
			move = false;
		}
		
		// Kept so that reset can restore the starting direction.
		originDirection = direction;
		
		speed = Mathf.Abs(speed);
		
		// The offsets become absolute; a saw at x 2 with from (-1,0) and to (3,0) patrols from x 1
		// to x 5.
		fromPos = new Vector2(fromPos.x + transform.localPosition.x , fromPos.y + transform.localPosition.y);
		toPos = new Vector2(toPos.x + transform.localPosition.x , toPos.y + transform.localPosition.y);
	}
	
	private float angleZ = 0;
	
	private Vector3 originDirection;
	
	// Update is called once per frame
	void Update () {

		// Spins at 600 degrees per second, whether or not it moves.
		angleZ += Time.deltaTime*600;
		transform.localEulerAngles = new Vector3(0, 0, angleZ);
		
		
		if (!move)
			return;
		
		transform.localPosition += direction*Mathf.Abs(speed)*Time.deltaTime;
		
		if (horizen)
		{
			// Reverses only after passing a bound, so it can overshoot by up to one frame's
			// travel.
			if (toPos.x <= transform.localPosition.x)
			{
				direction = Vector3.left;
			} else if (fromPos.x >= transform.localPosition.x) {
				direction = Vector3.right;
			}
			
		} else if (!horizen) {
			if (toPos.y <= transform.localPosition.y)
			{
				direction = Vector3.down;
			} else if (fromPos.y >= transform.localPosition.y) {
				direction = Vector3.up;
			}
		}
		
		
	}
	
	public override void reset ()
	{
		// Restores the rotation and the starting direction; the conversion of fromPos and toPos
		// that Start does is not repeated here.
		base.reset ();
		
		angleZ = 0;
		transform.localEulerAngles = new Vector3(0, 0, 0);
		direction = originDirection;
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag.Equals("Player"))
		{
			other.transform.parent.GetComponent<PlayerAuto>().die();
		}
	}
	
	void OnTriggerExit (Collider other)
	{
	}
	
	/// <summary>
	/// The vector text has its spaces removed; setProperties reads it back through
	/// VectorUtil.Parse.
	/// </summary>
	public override XMLProperties getProperties()
	{
		return new XMLProperties(
			new XMLProperty[] {
				new XMLProperty("name", gameObject.name),
				new XMLProperty("x", (transform.localPosition.x+0.5f).ToString()),
				new XMLProperty("y", (-(transform.localPosition.y+0.5f)).ToString()),
				new XMLProperty("width", transform.localScale.x.ToString()),
				new XMLProperty("height", transform.localScale.y.ToString()),
				new XMLProperty("speed", speed.ToString()),
				new XMLProperty("from", fromPos.ToString().Replace(" ", string.Empty)),
				new XMLProperty("to", toPos.ToString().Replace(" ", string.Empty)),
			}
		);
	}
	
	public override void setProperties (XMLProperty [] properties)
	{
		float x = 0;
		float y = 0;
		float w = 1;
		float h = 1;
		
		// Index 0 is skipped because the loader uses it for the class name.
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
			else if (properties[i].name.Equals("speed"))
				speed = float.Parse(properties[i].val);
			else if (properties[i].name.Equals("from"))
				fromPos = VectorUtil.Parse(properties[i].val);
			else if (properties[i].name.Equals("to"))
				toPos = VectorUtil.Parse(properties[i].val);
		}
		
		transform.localPosition = new Vector3(x, -y, 0);
		
		if (w != 1 || h!=1)
		{
			transform.localScale = new Vector3(w, h, 1);
		}
	}
}
