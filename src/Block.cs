/*
 * Each block records its starting local position and registers itself with GameMap. It reads and
 * writes its position and size as XML properties: setProperties places and scales it,
 * getProperties writes those values back, and reset returns it to the position init recorded.
 */
using UnityEngine;

public class Block : MonoBehaviour, IBlock {
	private Vector3 originPosition;
	
	protected void init() {
		originPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		GameMap.instance.registBlock(this);
	}
	
	public virtual void reset() {
		transform.localPosition = originPosition;
	}
	
	public virtual void onCollisionPlayer(GameObject obj, int direction) {}

	public virtual void setProperties(XMLProperty[] properties) {
		float x = 0;
		float y = 0;
		float width = 1;
		float height = 1;
		// Starts at index 1, so the first entry is never read; getProperties puts the name there.
		// Any value that is missing keeps its default.
		for (int i = 1 ; i < properties.Length ; i++) {
			if (properties[i].name.Equals("x")) x = float.Parse(properties[i].val);
			else if (properties[i].name.Equals("y")) y = float.Parse(properties[i].val);
			else if (properties[i].name.Equals("width")) width = float.Parse(properties[i].val);
			else if (properties[i].name.Equals("height")) height = float.Parse(properties[i].val);
		}
		
		// y is negated, so y=3 places the block at local y -3.
		transform.localPosition = new Vector3(x, -y, 0);
		// The sprite and collider are resized only when width or height differs from 1.
		if (width != 1 || height != 1) {
			GetComponent<tk2dSprite>().scale = new Vector3(width, height, 1);
			GetComponent<BoxCollider>().size = new Vector3(width, height, 1);
		}
	}

	public virtual XMLProperties getProperties() {
		XMLProperty[] properties = new XMLProperty[5];
		properties[0] = new XMLProperty("name", gameObject.name);
		// x and y are shifted by 0.5 before writing; a block at local (2,-3) writes x=2.5 and
		// y=2.5.
		properties[1] = new XMLProperty("x", (transform.localPosition.x+0.5f).ToString());
		properties[2] = new XMLProperty("y", (-(transform.localPosition.y+0.5f)).ToString());
		properties[3] = new XMLProperty("width", GetComponent<tk2dSprite>().scale.x.ToString());
		properties[4] = new XMLProperty("height", GetComponent<tk2dSprite>().scale.y.ToString());
		return new XMLProperties(properties);
	}
}
