/*
 * Runs the scrolling strip of level buttons on the menu. refresh either updates the existing
 * buttons or, on first use, builds 13 around the last cleared level, one per frame. While that
 * runs, inited is false and Update does nothing. Afterwards Update compares the compass's x with
 * its previous value and moves a button that has left one side to the other end with the next or
 * previous level. With nothing cleared, only the start button is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * LEVEL 버튼 위치,알파 판단 클래스.
 * 
 * @date 2014/08/21
 */
public class LevelButtonManager : MonoBehaviour {
	public GameObject compass;
	public GameObject levels;
	public GameObject dragger;
	public GameObject levelInfo;
	public GameObject startButton;
	public GameObject continueButton;
	
	private int dir;
	private float currentTime;
	private float lastX;
	
	private LinkedList<LevelButton> levelButtonList;
	private bool inited = false;
	
	void Start() {
		lastX = compass.transform.position.x;
		levelButtonList = new LinkedList<LevelButton>();
	}		
	
	public void refresh() {
		StartCoroutine(coInit());
	}
	
	private IEnumerator coInit() {
		inited = false;
		if(levelButtonList.Count != 0) {
			foreach(LevelButton btn in levelButtonList) {
				btn.refresh();
			}
		}else {
			GameObject levelButton = (GameObject) Resources.Load("LevelButton", typeof(GameObject));
			UIDraggablePanel draggablePanel = GetComponent<UIDraggablePanel>();
			int lastClearLevel = GameManager.instance.lastClearLevel();
			if(lastClearLevel == 0) {
				IsStarter = true;
			}else {
				IsStarter = false;

				// The strip starts three levels before the last cleared one: with 10 cleared, the
				// buttons show 8 to 20 at x -70, -35, 0 and so on.
				lastClearLevel -= 3;
				if(lastClearLevel < 0) {
					lastClearLevel = 0;
				}
				
				if(levelButtonList.Count == 0) {
					int minusPos = 0;
					for(int i = 0 ; i < 13 ; i ++) {
						yield return null;
						int level = i + 1 + lastClearLevel;
						GameObject btn = NGUITools.AddChild(levels, levelButton);
						LevelButton btnScript = btn.GetComponent<LevelButton>();
						btn.transform.localScale = new Vector3(1, 1, 1);
						// Levels past MAX_LEVEL + 1 go to the left of the strip instead. With 85
						// cleared, 83 to 86 go right, and the rest become 82, 81 and so on at x
						// -105, -140 and further left.
						if(VOYConstants.MAX_LEVEL + 1 < level) {
							minusPos ++;
							btn.transform.localPosition = new Vector3(-70 - (minusPos * 35), 0, 0);
							level = levelButtonList.First.Value.getLevel() - 1;
							levelButtonList.AddFirst(btnScript);
						}else {
							btn.transform.localPosition = new Vector3(-70 + (i * 35), 0, 0);
							levelButtonList.AddLast(btnScript);
						}
						btnScript.setLevel(level);
						btn.AddComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
					}
				}
			}
		}
		inited = true;
	}
	
	void Update() {
		if(!inited) return;
		
		currentTime += Time.deltaTime;
		if(0.025f < currentTime) {
			if(0 < levelButtonList.Count) {
				
				// The compass moving right gives -1, moving left gives 1, and no movement gives 0.
				if(lastX < compass.transform.position.x) {
					dir = -1;
				}else if(lastX > compass.transform.position.x) {
					dir = 1;
				}else {
					dir = 0;
				}
				lastX = compass.transform.position.x;
				
				if(dir == 1) {
					LevelButton frontButton = getFrontButton();
					int lastLevel = levelButtonList.Last.Value.getLevel();
					// A button past world x -10 moves to the right end with the next level while
					// the last level is at most MAX_LEVEL, so one locked button past the end can
					// appear.
					if(frontButton != null && lastLevel <= VOYConstants.MAX_LEVEL) {
						levelButtonList.Remove(frontButton);
						float lastButtonX = levelButtonList.Last.Value.transform.localPosition.x;
						frontButton.transform.localPosition = new Vector3(lastButtonX + 35, 0, 0);
						frontButton.setLevel(lastLevel + 1);
						levelButtonList.AddLast(frontButton);
					}
				}else if(dir == -1) {
					LevelButton lastButton = getLastButton();
					int firstLevel = levelButtonList.First.Value.getLevel();
					// This mirrors the case above: a button past world x 13 moves to the left end
					// with the previous level while the first level is above 1.
					if(lastButton != null && 1 < firstLevel) {
						levelButtonList.Remove(lastButton);
						float firstButtonX = levelButtonList.First.Value.transform.localPosition.x;
						lastButton.transform.localPosition = new Vector3(firstButtonX - 35, 0, 0);
						lastButton.setLevel(firstLevel - 1);
						levelButtonList.AddFirst(lastButton);
					}
				}
			}
		}
	}

	private LevelButton getFrontButton() {
		float front = -10;
		LevelButton frontButton = null;
		foreach(LevelButton button in levelButtonList) {
			if(button.transform.position.x < front) {
				frontButton = button;
			}
		}
		return frontButton;
	}
	
	private LevelButton getLastButton() {
		float last = 13;
		LevelButton lastButton = null;
		foreach(LevelButton button in levelButtonList) {
			if(last < button.transform.position.x) {
				lastButton = button;
			}
		}
		return lastButton;
	}

	private void onClickFirst() {
	}
		
	private void onClickLast() {
	}

	private bool IsStarter {
		get {
			return false;
		}
		set {
			levels.SetActive(!value);
			dragger.SetActive(!value);
			levelInfo.SetActive(!value);
			startButton.SetActive(value);
			continueButton.SetActive(!value);
		}
	}
}
