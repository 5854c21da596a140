/*
 * Handles the Escape key by scene. In a play level it may log an exit and then returns to the
 * level-0 map; on the main screen it quits the application.
 */
using UnityEngine;

/**
 * GAME버튼 씬 이동 클래스.
 * 
 * @date 2014/08/21
 */
public class CloseButton : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(GameManager.CurrentScene.Equals("game")) {
				checkHateThisGame();
				GameMap.instance.destroyMap();
			}else if(GameManager.CurrentScene.Equals("main")) {
				Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// Logs an exit only when leaving the first uncleared level, and only once per level. For
	/// example, with 4 cleared, leaving level 5 saves 5 and sends; a later exit from 5 finds 5
	/// saved and sends nothing.
	/// </summary>
	private void checkHateThisGame() {
		if(GameManager.LastPlayedLevel == VOYConstants.MAX_LEVEL) return;

		bool bCleared = (GameManager.LastPlayedLevel == GameManager.instance.lastClearLevel() + 1);
		if(bCleared) {
			// Hate This Game 보내기
			int lastHateLog = 0;
			if(ES2.Exists(Analytics.LOCAL_KEY)) {
				lastHateLog = ES2.Load<int>(Analytics.LOCAL_KEY);
			}

			if(lastHateLog != GameManager.LastPlayedLevel) {
				ES2.Save(GameManager.LastPlayedLevel, Analytics.LOCAL_KEY);
				Analytics.sendOnExit(GameManager.LastPlayedLevel, GameMap.instance.Player.DeathCount);
			}
		}
	}
}
