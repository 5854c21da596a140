/*
 * Reverses the touching player's gravity, then hides itself until reset.
 */
using UnityEngine;

public class Gravity : Item {
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag.Equals("Player"))
		{
			other.transform.parent.GetComponent<PlayerAuto>().reverseGravity();
			Eatable = false;
		}
	}
	
	void OnTriggerExit (Collider other)
	{
	}
}
