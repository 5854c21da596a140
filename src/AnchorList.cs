/*
 * Points every listed UI anchor at the given camera and shows it; a null camera hides them all
 * instead.
 */
using UnityEngine;

public class AnchorList : MonoBehaviour {
	public UIAnchor[] anchors;

	public void setAnchor(Camera cam) {
		foreach(UIAnchor anchor in anchors) {
			if(cam == null) {
				anchor.gameObject.SetActive(false);
			}else {
				anchor.gameObject.SetActive(true);
				anchor.uiCamera = cam;
			}
		}
	}
}
