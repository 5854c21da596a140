/*
 * Toggles sound effects. It restores the saved flag (on by default), and each redraw saves it,
 * swaps the sprite and sets NGUI's sound volume to 1 or 0.
 */
using UnityEngine;

/**
 * 게임 Effect 한개씩 Play, Stop 호출하는 클래스.
 * 
 * @date 2014/08/21
 */
public class SoundButton : MonoBehaviour {
	private string key = VOYConstants.CONFIG_FILE + "?tag=" + VOYConstants.SOUND_TAG;

	void Start () {
		if(ES2.Exists(key)) {
			GameManager.IsSound = ES2.Load<bool>(key);
		}else {
			GameManager.IsSound = true;
		}
		drawUI();
	}

	private void onClick() {
		GameManager.IsSound = !GameManager.IsSound;
		drawUI();
	}

	private void drawUI() {
		ES2.Save(GameManager.IsSound, key);
		GetComponent<tk2dSprite>().spriteId = GameManager.IsSound ? 3 : 0;
		NGUITools.soundVolume = GameManager.IsSound ? 1 : 0;
	}
}
