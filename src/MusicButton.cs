/*
 * Toggles background music. It restores the saved flag on start (on by default), saves it on every
 * redraw, and shows sprite 1 for on and 2 for off.
 */
using UnityEngine;

/***
 * 
 * 게임 배경음 Play, Stop 호출 클래스.
 *
 * @date 2014/08/20
 */
// 게임 배경음 호출 On/Off 버튼
public class MusicButton : MonoBehaviour {
	private string key = VOYConstants.CONFIG_FILE + "?tag=" + VOYConstants.MUSIC_TAG;

	void Start () {
		if(ES2.Exists(key)) {
			GameManager.IsMusic = ES2.Load<bool>(key);
		}else {
			GameManager.IsMusic = true;
		}
		drawUI();
	}

	private void onClick() {
		GameManager.IsMusic = !GameManager.IsMusic;
		
		if(!GameManager.IsMusic) {
			GameManager.instance.pauseMusic();
		}else {
			GameManager.instance.playMusic();
		}
		drawUI();
	}

	private void drawUI() {
		ES2.Save(GameManager.IsMusic, key);
		GetComponent<tk2dSprite>().spriteId = GameManager.IsMusic ? 1 : 2;
	}
}
