/*
 * Shows one level in the level strip as locked, open, cleared without deaths or cleared with a
 * retry count, and loads that level on click when unlocked.
 */
using System;
using UnityEngine;

/**
 * LEVEL 버튼 생성,호출 클래스.
 * 
 * @date 2014/08/21
 */
public class LevelButton : MonoBehaviour {
	private int level;
	public UILabel label;
	public UISprite locker;
	private string isLock = "_true_";
	private string lockerSprite;

	public void setLevel(int level) {
		IsLock = false;
		int retryCount = GameManager.instance.getDeathCountInLevel(level);
		
		// A count of -1 means no record. The level opens when the previous level has a record and
		// it is not past MAX_LEVEL. Otherwise it locks, using the tools sprite past MAX_LEVEL and
		// the sprite saved on the first lock below that.
		if(retryCount == -1) {
			if(0 <= GameManager.instance.getDeathCountInLevel(level - 1) && level <= VOYConstants.MAX_LEVEL) {
				label.text = level + "\n";
			}else {
				IsLock = true;
				if(lockerSprite == null) lockerSprite = locker.spriteName;
				locker.spriteName = VOYConstants.MAX_LEVEL < level ? "tools" : lockerSprite;
				locker.alpha = 1;
				label.text = string.Empty;
			}
		}else if(retryCount == 0){
			label.text = level + "\n[ff9900]★";
		}else {
			label.text = level + "\n[ff9900]" + retryCount;
		}
		this.level = level;
	}

	public int getLevel() {
		return level;
	}

	private void onClickLevel() {
		
		if(!IsLock) {
			GameManager.CurrentLevel = level;
			GameMap.instance.load(0, level);
		}
	}

	public bool IsLock {
		get {
			return bool.Parse(isLock.Replace("_", string.Empty));
		}
		set {
			isLock = "_" + value + "_";
			locker.alpha = value ? 1 : 0;
		}
	}

	public void refresh() {
		setLevel(level);
	}
}
