/*
 * Grants the touching player double jump once, then hides itself until reset.
 */
using UnityEngine;

public class DoubleJump : Item {
	
	void OnTriggerEnter (Collider other) {
	
		if (other.tag.Equals("Player") && Eatable)
		{
			other.transform.parent.GetComponent<PlayerContoller>().IsEnableDoubleJump = true;
			Eatable = false;
		}
		
	}
}
