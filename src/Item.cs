/*
 * Base class for pickups. Eatable switches sprite visibility and the collider together, so a
 * consumed item can't trigger again until reset.
 */
using UnityEngine;

public class Item : Block
{
	
	private bool eatable = true;
	
	public bool Eatable {
		get {
			return eatable;
		}
		
		set {
			eatable = value;
			GetComponent<tk2dSprite>().color = new Color(1, 1, 1, value ? 1 : 0);
			collider.enabled = value;
		}
	}
	
	void Start ()
	{
		init();
		Eatable = true;
	}
	
	public override void reset ()
	{
		base.reset ();
		Eatable = true;
	}
}
