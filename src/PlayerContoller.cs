using UnityEngine;

/// <summary>
/// Turns Keyboard and Joystick events into the runner's moves: left and right set its direction,
/// jump leaves the ground, or the air once while a double jump is held.
/// </summary>
public class PlayerContoller : MonoBehaviour {
	public float jumpVelocity = 0.3f;

	private PlayerAuto player;
	private bool isEnableDoubleJump;

	void Start () {
		player = GetComponent<PlayerAuto>();
	}

	public void onLeftDown () {
		player.Direction = -1;
	}

	public void onLeftUp () {
	}

	public void onRightDown () {
		player.Direction = 1;
	}

	public void onRightUp () {
	}

	public void onJumpDown () {
		if (player.IsGround) {
			jump();
		}else if (IsEnableDoubleJump) {
			IsEnableDoubleJump = false;
			jump();
		}
	}

	public void onJumpUp () {
	}

	/// <summary>
	/// Clears isGround too, or the physics' ground grace would keep gravity off for 10 steps.
	/// </summary>
	private void jump () {
		player.physics.velocity.y = player.physics.isReverseGravity ? -jumpVelocity : jumpVelocity;
		player.physics.isGround = false;
	}

	public bool IsEnableDoubleJump {
		get {
			return isEnableDoubleJump;
		}
		set {
			isEnableDoubleJump = value;
		}
	}
}
