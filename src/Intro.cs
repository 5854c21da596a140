/*
 * Plays the title animation after Logo finishes. introStart collects the letter labels, shadows
 * and start positions, then three chained tweens run, each started from the previous one's
 * onComplete. First V and Y fade in. Next the letters rise and shrink while the UI and GameMap
 * slide into place. Last, shadow copies appear and drift off the letters, after which the UI
 * anchors that Logo detached are attached again.
 */
using UnityEngine;

/**
 * Intro 애니메이션 클래스.
 * 
 * @date 2014/08/21
 */
public class Intro : MonoBehaviour {
	tk2dSprite person;
	UILabel v;
	UILabel y;
	UILabel o;
	Transform [] shadows = new Transform[3];
	float originVX;
	float originOX;
	float originYX;
	
	GameObject loadedUI;
	GameObject loadedGameMap;
	GameObject loadIntro;
	
	void Start () {
	}
	
	void Update () {
	} 
	
	public void introStart() {
		loadedGameMap = GameObject.Find("GameMap");
		loadedUI = GameObject.Find("UI");
		// V, Y and the shadows are siblings of this object found by name; O is the label on this
		// object itself.
		v = transform.parent.FindChild("V").GetComponent<UILabel>();
		v.alpha = 0;
		y = transform.parent.FindChild("Y").GetComponent<UILabel>();
		y.alpha = 0;
		o = GetComponent<UILabel>();
		shadows[0] = transform.parent.FindChild("vshadow");
		shadows[1] = transform.parent.FindChild("oshadow");
		shadows[2] = transform.parent.FindChild("yshadow");
		
		originVX = v.transform.localPosition.x;
		originOX = o.transform.localPosition.x;
		originYX = y.transform.localPosition.x;
		
		person = transform.GetChild(0).GetComponent<tk2dSprite>();
		
		// Step one: val goes from 0 to 1 over 0.5 s and drives the alpha of V and Y.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0,"to", 1,
		                                       "time", .5f,
		                                       "onUpdate", "onUpdate1",
		                                       "onComplete", "onComplete1",
		                                       "easeType", iTween.EaseType.easeInOutExpo));
	}
	
	private void onUpdate1(float val) {
		v.alpha = val;
		y.alpha = val;
	}

	private void onComplete1() {		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0,"to", 50,
		                                       "time", .5f,
		                                       "onUpdate", "onUpdate2",
		                                       "onComplete", "onComplete2",
		                                       "easeType", iTween.EaseType.easeOutExpo));
		
		// Unlike the letter tweens, these two moves ignore time scale; they bring the UI to the
		// origin and the map to x 0 at its current height.
		iTween.MoveTo(loadedUI, iTween.Hash("position", new Vector3(0, 0, -5),
		                                    "time", .5f,
		                                    "ignoretimescale", true,
		                                    "easeType", iTween.EaseType.easeOutExpo));

		iTween.MoveTo(loadedGameMap, iTween.Hash("position", new Vector3(0, loadedGameMap.transform.localPosition.y, 0),
		                                         "time", .5f,
		                                         "ignoretimescale", true,
		                                         "easeType", iTween.EaseType.easeOutExpo));
	}
	
	/// <summary>
	/// At val 50 every letter is at height 80 and scale 50; V has moved 50 right of its start, Y 50
	/// left, and O sits at x 0.
	/// </summary>
	private void onUpdate2(float val) {
		v.transform.localPosition = new Vector3(originVX + val,30 + val, 0);
		o.transform.localPosition = new Vector3(0,30 + val, 0);
		y.transform.localPosition = new Vector3(originYX - val, 30 + val, 0);
		v.transform.localScale = new Vector3(100 - val,100 - val, 1);
		o.transform.localScale = new Vector3(100 - val,100 - val, 1);
		y.transform.localScale = new Vector3(100 - val,100 - val, 1);
	}
	
	private void onComplete2() {		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0,"to", 3f,
		                                       "time", 0.5f,
		                                       "onUpdate", "onUpdate3",
		                                       "onComplete", "onComplete3",
		                                       "easeType", iTween.EaseType.easeOutExpo));
		
		// The shadows start exactly on their letters, at the same scale, before they become
		// opaque.
		shadows[0].localPosition = v.transform.localPosition;
		shadows[1].localPosition = o.transform.localPosition;
		shadows[2].localPosition = y.transform.localPosition;
		shadows[0].localScale = v.transform.localScale;
		shadows[1].localScale = o.transform.localScale;
		shadows[2].localScale = y.transform.localScale;
		shadows[0].GetComponent<UILabel>().alpha = 1;
		shadows[1].GetComponent<UILabel>().alpha = 1;
		shadows[2].GetComponent<UILabel>().alpha = 1;
	}	

	private void onUpdate3(float val) {
		// At val 3 each shadow ends 3 right of and 3 below its letter.
		shadows[0].localPosition = new Vector3(v.transform.localPosition.x + val, v.transform.localPosition.y - val, 0);
		shadows[1].localPosition = new Vector3(o.transform.localPosition.x + val, o.transform.localPosition.y - val, 0);
		shadows[2].localPosition = new Vector3(y.transform.localPosition.x + val, y.transform.localPosition.y - val, 0);
	}
	
	private void onComplete3() {		
		GameObject anchorList = GameObject.Find("AnchorList");
		// Passing Camera.main reactivates the anchors that Logo.onHideStart disabled by passing
		// null.
		anchorList.GetComponent<AnchorList>().setAnchor(Camera.main);
	}
}
