/*
 * A block held in place vertically until the player lands on its top, after which it waits
 * dropDelay seconds and then unfreezes its SpritePhysics so it can fall; reset freezes it again.
 */
using UnityEngine;

public class Drop : Block
{
 	public float dropDelay = 0.3f;
	
	private float currentTime;
	private bool isCollisionOther;
	
	private SpritePhysics physics;
	
	void Start ()
	{
		init();
		physics = GetComponent<SpritePhysics>();
		physics.freezY = true;
	}

	public override void reset ()
	{
		base.reset ();
		physics.freezY = true;
		isCollisionOther =false;
		currentTime = 0;
	}
	
	void Update ()
	{
		if (isCollisionOther)
		{
			currentTime += Time.deltaTime;
			// The check is strict, so with 0.3 the block starts falling on the first frame where
			// the accumulated time passes 0.3 seconds.
			if (dropDelay < currentTime)
			{
				physics.freezY = false;
			}
		}
	}
	
	public override void onCollisionPlayer (GameObject obj, int direction)
	{
		if (direction == ColliderDirection.TOP)
		{
			isCollisionOther = true;
		}
	}
	
}
