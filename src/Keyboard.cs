/*
 * Maps the left and right arrows and the space bar to the same press and release calls on
 * PlayerContoller that the touch joystick uses. It uses Unity's per-frame key-down and key-up
 * events.
 */
using UnityEngine;

public class Keyboard : MonoBehaviour {
	
	public PlayerContoller playerContoller;
	
	
	// Use this for initialization
	void Start () {
		GameObject obj = GameObject.Find("Player");
		// If there is no object named Player, playerContoller keeps whatever was assigned in the
		// Inspector.
		if (obj != null)
		{
			playerContoller = obj.GetComponent<PlayerContoller>();	
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			playerContoller.onLeftDown();
		}
		else if (Input.GetKeyUp(KeyCode.LeftArrow))
		{
			playerContoller.onLeftUp();
		}
		
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			playerContoller.onRightDown();
		}
		else if (Input.GetKeyUp(KeyCode.RightArrow))
		{
			playerContoller.onRightUp();
		}
		
		if(Input.GetKeyDown (KeyCode.Space))
		{
			playerContoller.onJumpDown();
		}
		else if(Input.GetKeyUp (KeyCode.Space))
		{
			playerContoller.onJumpUp();
		}
	}
}
