/*
 * Pulses its label's alpha from 0 to 1 in a looping 0.75 s tween and, on click, loads the level
 * after the last cleared one.
 */
using UnityEngine;

/**
 * UI 애니메이션 클래스.
 * 
 * @date 2014/08/21
 */
public class Continue : MonoBehaviour {
	
	

	private float tweenValue;
	private UILabel label;
	private int testVal = 0;
	
	void Start () {
		// ignoretimescale keeps the pulse running while GameMap holds Time.timeScale at 0 during a
		// map change.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0,"to", 1,
		                                       "time", 0.75f,
		                                       "onStart", "onStart",
		                                       "onUpdate", "onUpdate",
		                                       "onComplete", "onComplete",
		                                       "ignoretimescale", true,
		                                       "loopType", "loop"));
		label = GetComponent<UILabel>();
	}

	void Update () {
	}		

	private void onStart() {
			
	}
	
	private void onUpdate(float val) {
		label.alpha = val;
	}
	
	private void onComplete() {
	}

	private void onClickContinue() {
		// The level is capped at MAX_LEVEL: with 85 cleared, 86 becomes 85, so the last level is
		// replayed.
		GameManager.CurrentLevel = GameManager.instance.lastClearLevel() + 1;
		if(VOYConstants.MAX_LEVEL < GameManager.CurrentLevel) {
			GameManager.CurrentLevel = VOYConstants.MAX_LEVEL;
		}
		GameMap.instance.load(0, GameManager.CurrentLevel);
		testVal ++;
	}
}
