/*
 * Turns touch input into press and release calls on the player's controller. Each physics step
 * raycasts every touch from the UI camera, records which named button (Left, Right or Jump) is
 * held, and compares that with the previous step so that only the edges fire calls.
 */
using UnityEngine;

public class Joystick : MonoBehaviour {
	
	
	public Camera uiCamera;
	
	private PlayerContoller playerContoller;
	
	
	/// <summary>
	/// Button states from the previous FixedUpdate, used to detect edges.
	/// </summary>
	private bool isDownedLeft;
	private bool isDownedRight;
	private bool isDownedJump;
	
	/// <summary>
	/// Button states for the current step, rebuilt from scratch each time.
	/// </summary>
	private bool isDownLeft;
	private bool isDownRight;
	private bool isDownJump;
	
	
	void Start ()
	{
		playerContoller = GameObject.Find("Player").GetComponent<PlayerContoller>();
	}

	void FixedUpdate ()
	{
		
		// Cleared first so that a button with no touch over it counts as released.
		isDownLeft = false;
		isDownRight = false;
		isDownJump = false;
		
		
		if (0 < Input.touchCount)
		{
			Touch [] touches = Input.touches;
				
				foreach (Touch touch in touches)
				{
					RaycastHit hit;
					Ray ray = uiCamera.ScreenPointToRay(touch.position);
					// Casts up to 100 units and only against colliders on layer 8 (mask 256).
					if (Physics.Raycast(ray, out hit, 100, 256))
					{
						
						if (hit.collider.name.Equals("Left"))
						{
							isDownLeft = true;
						} else if (hit.collider.name.Equals("Right")) {
							isDownRight = true;
						} else if (hit.collider.name.Equals("Jump")) {
							isDownJump = true;
						}
					}
				}
				
	        
		}
		
	    // Down fires only on the step a button becomes held, and Up only on the step it is let go,
	    // so holding a button doesn't repeat calls.
	    if (isPress(isDownedLeft, isDownLeft))
		{
			playerContoller.onLeftDown();
		}
	    else if (isRelease(isDownedLeft, isDownLeft))
		{
			playerContoller.onLeftUp();
		}
		
		if (isPress(isDownedRight, isDownRight))
		{
			playerContoller.onRightDown();
		}
	    else if (isRelease(isDownedRight, isDownRight))
		{
			playerContoller.onRightUp();
		}
		
	    if (isPress(isDownedJump, isDownJump))
		{
			playerContoller.onJumpDown();
		}
	    else if (isRelease(isDownedJump, isDownJump))
		{
			playerContoller.onJumpUp();
		}
		
		
		// This must run after the comparisons, or no press or release would ever be detected.
		isDownedLeft = isDownLeft;
		isDownedRight = isDownRight;
		isDownedJump = isDownJump;
	}
	
	private void onDownArrow(GameObject obj)
	{
		if (obj.name.Equals("Left"))
		{
			playerContoller.onLeftDown();
		}
		
		if (obj.name.Equals("Right"))
		{
			playerContoller.onRightDown();
		}
	}

	private void onUpArrow(GameObject obj)
	{
		if (obj.name.Equals("Left"))
		{
			playerContoller.onLeftUp();
		}
		
		if (obj.name.Equals("Right"))
		{
			playerContoller.onRightUp();
		}
	}
	
	private void onDown(GameObject obj)
	{
		if (obj.name.Equals("Jump"))
		{
			playerContoller.onJumpDown();
		}
	}
	
	private void onUp(GameObject obj)
	{
		if (obj.name.Equals("Jump"))
		{
			playerContoller.onJumpUp();
		}
	}
	
	/// <summary>
	/// True only on a change from not held to held.
	/// </summary>
	private bool isPress(bool downed, bool down)
 	{
		if (!downed && down)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True only on a change from held to not held.
	/// </summary>
	private bool isRelease(bool downed, bool down)
	{
		if (downed && !down)
		{
			return true;
		}
		
		return false;
	}
}
