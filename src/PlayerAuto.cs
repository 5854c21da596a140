using UnityEngine;

/// <summary>
/// The runner: runs in its Direction at the physics' top speed, tells every block it touches which
/// side it touched, dies back to its start and completes the level at the goal.
/// </summary>
public class PlayerAuto : Block {
	public SpritePhysics physics;

	private int direction = 1;
	private bool isDie;
	private bool isFinish;
	private int deathCount;

	void Start () {
		physics = GetComponent<SpritePhysics>();
		init();
	}

	void FixedUpdate () {
		if (isDie || isFinish) return;

		physics.isMoving = true;
		physics.velocity.x = direction * physics.maxVelocity.x;

		// Standing on a block touches its top, a head under it its bottom, a block on the right its
		// left side.
		touch(Vector3.down, ColliderDirection.TOP);
		touch(Vector3.up, ColliderDirection.BOTTOM);
		touch(Vector3.right, ColliderDirection.LEFT);
		touch(Vector3.left, ColliderDirection.RIGHT);
	}

	/// <summary>
	/// Casts from the centre and both edges just past the runner's side; each block hit hears once.
	/// </summary>
	private void touch (Vector3 dir, int side) {
		Vector3 across = new Vector3(dir.y, dir.x, 0) * (0.45f * transform.localScale.x);
		IBlock last = null;
		for (int i = -1; i <= 1; i++) {
			RaycastHit hit;
			if (Physics.Raycast(new Ray(transform.position + across * i, dir), out hit, 0.5f * transform.localScale.x + 0.05f)) {
				IBlock block = hit.collider.GetComponent(typeof(IBlock)) as IBlock;
				if (block != null && block != last) {
					block.onCollisionPlayer(gameObject, side);
				}
				last = block;
			}
		}
	}

	public void die () {
		if (isDie) return;
		isDie = true;
		deathCount ++;
		GameMap.instance.diePlayer();
	}

	public void levelComplete () {
		if (isFinish) return;
		isFinish = true;
		physics.isMoving = false;
		physics.velocity.x = 0;
		GameMap.instance.finishPlayer();
	}

	public void reverseGravity () {
		physics.isReverseGravity = !physics.isReverseGravity;
		physics.isGround = false;
	}

	public override void reset () {
		base.reset();
		isDie = false;
		isFinish = false;
		direction = 1;
		physics.velocity = Vector2.zero;
		physics.isReverseGravity = false;
		GetComponent<PlayerContoller>().IsEnableDoubleJump = false;
	}

	public int Direction {
		get {
			return direction;
		}
		set {
			direction = value;
		}
	}

	public bool IsGround {
		get {
			return physics.isGround;
		}
	}

	public bool IsDie {
		get {
			return isDie;
		}
	}

	public bool IsFinish {
		get {
			return isFinish;
		}
	}

	public int DeathCount {
		get {
			return deathCount;
		}
		set {
			deathCount = value;
		}
	}
}
