/*
 * Runs the boot sequence. It slides the logo in, restores the saved sound and music flags, loads
 * the Game scene additively, and parks its UI, Intro and GameMap offset and inactive. Once the
 * logo has arrived and the scene exists, hide slides the logo off, activates those objects and
 * brings in the Intro. When that slide ends, the splash and logo are destroyed and
 * Intro.introStart begins the title.
 */
using UnityEngine;
using System.Collections;

/**
 * 게임로고 로딩 체크 클래스.
 * 
 * @date 2014/08/21
 */
public class Logo : MonoBehaviour {

	public iTween.EaseType easeIn;
	public iTween.EaseType easeOut;
	public GameObject loading;
	
	GameObject loadedUI;
	GameObject loadedGameMap;
	GameObject loadIntro;
	
	private Splash splashCode;
	
	void Start () {
		splashCode = GameObject.Find("Loading").GetComponent<Splash>();
		StartCoroutine(show());
	}
	
	private IEnumerator show() {
		yield return null;

		// 싱글톤 호출
		GameManager.instance.ToString();
		
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0),
		                                      "time", 1.5f,
		                                      "onStart", "onShowStart",
		                                      "onComplete", "onShowComplete",
		                                      "ignoretimescale", true,
		                                      "easeType", easeIn));
		iTween.MoveTo(loading, iTween.Hash("position", new Vector3(50 - 72, 0, 0),
		                                   "time", 1.5f,
		                                   "onStart", "onHideStart",
		                                   "onComplete", "onHideComplete",
		                                   "ignoretimescale", true,
		                                   "easeType", easeIn));
		
		// config
		string soundKey = VOYConstants.CONFIG_FILE + "?tag=" + VOYConstants.SOUND_TAG;
		// A missing saved flag defaults to on.
		if(ES2.Exists(soundKey)) {
			GameManager.IsSound = ES2.Load<bool>(soundKey);
		}else {
			GameManager.IsSound = true;
		}
		NGUITools.soundVolume = GameManager.IsSound ? 1 : 0;
		
		string musicKey = VOYConstants.CONFIG_FILE + "?tag=" + VOYConstants.MUSIC_TAG;
		if(ES2.Exists(musicKey)) {
			GameManager.IsMusic = ES2.Load<bool>(musicKey);
		}else {
			GameManager.IsMusic = true;
		}
	
		// Polls once per frame until the additive load finishes, so the lookups below find the new
		// scene's objects.
		AsyncOperation loadScene = Application.LoadLevelAdditiveAsync("Game");
		while(!loadScene.isDone) {
			yield return null;
		}
		
		splashCode.progress(1f);

		loadIntro = GameObject.Find("Intro");
		loadedUI = GameObject.Find("UI");
		loadedGameMap = GameObject.Find("GameMap");
		
		// Everything loaded is pushed 28 to the right, out of view, and stays inactive until hide
		// brings it in.
		loadedUI.transform.localPosition = new Vector3(28, 0, -5);
		loadIntro.transform.localPosition = new Vector3(28, 0, -5);
		loadedGameMap.transform.localPosition = new Vector3(loadedGameMap.transform.localPosition.x + 28, loadedGameMap.transform.localPosition.y, 0);
		
		// The anchors point at this scene's main camera before the UI is hidden.
		UIAnchor[] anchors = loadedUI.GetComponentsInChildren<UIAnchor>();
		foreach(UIAnchor anchor in anchors) {
			anchor.uiCamera = Camera.main;
		}
		
		loadedUI.SetActive(false);
		loadedGameMap.SetActive(false);
		
		if(GameManager.IsMusic) {
			GameManager.instance.playMusic();
		}

		AdvertisementManager.init();
		AdvertisementManager.CreateBanner();
	}
	
	private void onShowStart() {
		
	}

	private void onShowComplete() {
		StartCoroutine(hide());
	}
	
	/// <summary>
	/// Holds the logo 0.5 s and until the Game scene is loaded, then slides it off while that scene
	/// comes in.
	/// </summary>
	private IEnumerator hide() {
		yield return new WaitForSeconds(.5f);
		// loadedGameMap is set only after the scene load in show, so this waits even if the logo
		// tween finished first.
		while(loadedGameMap == null) {
			yield return null;
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(50 + -72, 0, 0),
		                                      "time", 1f,
		                                      "onStart", "onHideStart",
		                                      "onComplete", "onHideComplete",
		                                      "ignoretimescale", true,
		                                      "easeType", easeOut));

		loadedUI.SetActive(true);
		loadedGameMap.SetActive(true);
		// refresh runs after activation because it starts a coroutine on the level manager's
		// object.
		GameMap.instance.levelManager.refresh();
		
		iTween.MoveTo(loadIntro, iTween.Hash("position", new Vector3(0, 0, -5),
		                                     "time", 1f,
		                                     "ignoretimescale", true,
		                                     "easeType", easeOut));
	}
	
	private void onHideStart() {
		GameObject anchorList = GameObject.Find("AnchorList");
		// Null hides every anchor during the slide; the Intro's last step attaches them again.
		anchorList.GetComponent<AnchorList>().setAnchor(null);
	}
	
	private void onHideComplete() {
		GameObject anchorList = GameObject.Find("AnchorList");
		
		Destroy(splashCode.gameObject);
		// Destroy takes effect at the end of the frame, so introStart below still runs.
		Destroy(gameObject);
		loadIntro.GetComponentInChildren<Intro>().introStart();
	}
}
