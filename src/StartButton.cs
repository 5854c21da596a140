/*
 * Pulses its label's alpha in a looping 0.75 s tween that ignores time scale, and on click loads
 * level 1 as the current level.
 */
using UnityEngine;

/**
 * START버튼 Level 이동할 수 있게 호출해주는 클래스.
 * 
 * @date 2014/08/21
 */
public class StartButton : MonoBehaviour {

	private float tweenValue;
	private UILabel label;
	private int testVal = 0;
	
	void Start () {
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

	private void onClickStart() {
		// Always level 1; LevelButtonManager shows this button only when no level has been
		// cleared.
		GameManager.CurrentLevel = 1;
		GameMap.instance.load(0, GameManager.CurrentLevel);
	}
}
