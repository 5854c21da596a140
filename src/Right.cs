using UnityEngine;

public class Right : Item {
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag.Equals("Player"))
		{
			// Turns the runner right (1) and consumes the item.
			other.transform.parent.GetComponent<PlayerAuto>().Direction = 1;
			Eatable = false;
		}
	}
	
	void OnTriggerExit (Collider other)
	{
	}
}
