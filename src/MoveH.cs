/*
 * A block the player can push sideways. When the player lands on its top, or on its bottom under
 * reversed gravity, it follows the player's x at a fixed gap while the player stays grounded.
 * Hitting a Ground or Move object snaps it next to that object, and it stops following until the
 * player is far enough away or turns around.
 */
using UnityEngine;

public class MoveH : Block {

	private PlayerAuto player;
	private float collisionX;
	private float collisionPlayerX;
	private float gap;
	private int playerOldDirection;
	private bool isMoving;
	private bool isWall;
	
	// Use this for initialization
	void Start () {
		init();
	}
	
	void FixedUpdate () {
		if (isMoving)
		{
			if (player.IsGround) {
				if (!isWall)
				{
					transform.localPosition 
					= new Vector3(player.transform.localPosition.x + gap,
						transform.localPosition.y,
						transform.localPosition.z);
				} else if (1.5f < Vector3.Distance(transform.position, player.transform.position)) {
					isMoving = false;
				}
			} else {
				isMoving = false;
			}
			
			// When the player turns, the gap is measured again from the current positions and the
			// wall state is cleared, so following resumes from where the block is.
			if (playerOldDirection != player.Direction)
			{
				isWall = false;
				collisionX = transform.localPosition.x;
				collisionPlayerX = player.transform.localPosition.x;
				gap = collisionX - collisionPlayerX;
				playerOldDirection = player.Direction;
			}
		}
	}
	
	public override void reset ()
	{
		base.reset ();
		isMoving = false;
		isWall = false;
	}
	
	public override void onCollisionPlayer (GameObject obj, int direction)
	{
		player = obj.GetComponent<PlayerAuto>();
		
		bool check = false;
		
		// The landing side depends on gravity: TOP normally, BOTTOM when gravity is reversed.
		if (player.physics.isReverseGravity && direction == ColliderDirection.BOTTOM)
		{
			check = true;
		}
		else if (!player.physics.isReverseGravity && direction == ColliderDirection.TOP)
		{
			check = true;
		}
		
		if (check)
		{
			collisionX = transform.localPosition.x;
			collisionPlayerX = player.transform.localPosition.x;
			gap = collisionX - collisionPlayerX;
			
			// Landing from the air starts following at once. A player who is already grounded must
			// be within half a unit horizontally.
			if(!player.IsGround)
			{
				isMoving = true;
				playerOldDirection = player.Direction;
			} else if (Mathf.Abs(gap) <= 0.5f) {
				isMoving = true;
			}
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.name.Contains("Ground") || other.name.Contains("Move"))
		{
			// Places the block one unit from the obstacle, on the side opposite the player's
			// direction; an obstacle at x 5 with direction 1 puts the block at x 4.
			transform.localPosition 
				= new Vector3(other.transform.localPosition.x - playerOldDirection,
					transform.localPosition.y,
					transform.localPosition.z);
			isWall = true;
			
			Debug.Log(other.transform.localPosition.x);
		}
	}
	
	void OnTriggerExit (Collider other)
	{
	}
}
