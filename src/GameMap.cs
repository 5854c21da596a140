/*
 * Holds the running map and every block registered from it, and drives level changes. load builds
 * the next map hidden and slides this object down. onLoadStartComplete then destroys the old map,
 * empties the registries, shows the new map, stops time and slides it back up, and
 * onLoadCompleteComplete makes it current and resumes time. Level 0 is the menu map with UI and
 * Intro; other levels are play levels with level and death labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * 맵로부터 생성되는 모든 블록의 정보를 가지는 클래스.
 * 
 * @date 2014/08/26
 */
public class GameMap : MonoBehaviour {
	public static GameMap self = null;

	private PlayerAuto player = null;
	private LinkedList<IBlock> blocks = null;
	private LinkedList<FinishSwitch> finishSwitchs = null;
	private LinkedList<PlayerAuto> players = null;

	private GameObject currentMap = null;
	private GameObject nextMap = null;
	private GameMapTiled tiled = null;

	private GameObject UI = null;
	private GameObject Intro = null;

	public iTween.EaseType easeTypeIn;
	public iTween.EaseType easeTypeOut;
	public bool DEBUG;

	public LevelButtonManager levelManager;
	public UILabel levelLabel;	
	public UILabel deathCountLabel;

	/// <summary>
	/// Found lazily on first access and initialised once; OnApplicationQuit clears the reference so
	/// a later access searches again.
	/// </summary>
	public static GameMap instance {
		get {
			if (null == self) {
				self = FindObjectOfType(typeof(GameMap)) as GameMap;
				if (self != null) {
					self.init();
				}
			}

			// This is only test code
			if(self != null && self.DEBUG) {
				GameManager.instance.ToString();
				GameManager.IsSound = true;
			}

			return self;
		}
	}
	
	private void OnApplicationQuit() {
		self = null;
	}

	private void init() {
		blocks = new LinkedList<IBlock>();
		finishSwitchs = new LinkedList<FinishSwitch>();
		players = new LinkedList<PlayerAuto>();
		tiled = GetComponent<GameMapTiled>();
		
		UI = GameObject.Find("UI");
		if(UI != null) {
			UI.transform.localPosition = new Vector3(0, 0, -5);
		}
		
		Intro = GameObject.Find("Intro");
		if(Intro != null) {
			Intro.transform.localPosition = new Vector3(0, 0, -5);
		}
		
		if(!DEBUG) {
			// Outside DEBUG the child named "0" is taken as the map already present, so the first
			// load has a current map to replace.
			currentMap = transform.FindChild("0").gameObject;
		}
	}

	public void gameStart() {
	}

	public void gameStop() {
	}

	public void clear() {
		blocks.Clear();
		finishSwitchs.Clear();
		players.Clear();
	}

	public PlayerAuto Player {
		get {
			return player;
		}
	}

	/// <summary>
	/// True when every registered switch is ON, and also when none are registered.
	/// </summary>
	public bool IsFinishSwitchON {
		get {
			bool b = true;
			foreach (FinishSwitch switchs in finishSwitchs) {
				if (!switchs.ON ) {
					b = false;
					break;
				}
			}
			return b;
		}
	}

	public void diePlayer() {
		if(deathCountLabel != null) {
			if(GameManager.CurrentLevel != 0) {
				deathCountLabel.alpha = 1;
				deathCountLabel.text = "death:[ff9900]" + player.DeathCount;
			}else if(deathCountLabel != null) {
				deathCountLabel.alpha = 0;
			}
		}
		
		reset();
	}

	public void reset() {
		foreach(IBlock block in blocks) {
			block.reset();
		}
	}
	
	/// <summary>
	/// player is always the first PlayerAuto registered, even if more are added later.
	/// </summary>
	public void registBlock(IBlock block) {
		blocks.AddLast(block);
		if(block is PlayerAuto) {
			players.AddLast((PlayerAuto) block);
			player = players.First.Value;
		}else if(block is FinishSwitch) {
			finishSwitchs.AddLast((FinishSwitch) block);
		}
	}

	private void pause() {
		Time.timeScale = 0;
	}

	private void resume() {
		Time.timeScale = 1f;			
	}

	/// <summary>
	/// Advances only when every player is finished. Setting the scene to loading first stops
	/// CloseButton from acting on Escape during the change, and the 0.3 s wait runs on scaled time.
	/// </summary>
	public void finishPlayer() {
		bool bFinished = true;
		foreach(PlayerAuto player in players) {
			if(!player.IsFinish) {
				bFinished = false;
				break;
			}
		}
		
		if(bFinished) {
			GameManager.CurrentScene = "loading";
			StartCoroutine(coNextLevel());
		}
	}

	private IEnumerator coNextLevel() {
		yield return new WaitForSeconds(0.3f);
		nextLevel();
	}

	public void nextLevel() {
		// The clear is recorded before the level number moves on; once past MAX_LEVEL the map
		// returns to level 0.
		GameManager.instance.clearLevel(GameManager.CurrentLevel, player.DeathCount);
		GameManager.CurrentLevel ++;
		if(GameManager.CurrentLevel <= VOYConstants.MAX_LEVEL) {
			load(0, GameManager.CurrentLevel);
		}else {
			destroyMap();
		}
	}

	/// <summary>
	/// Returns at once in DEBUG. The new map is parented here at its offset and kept inactive until
	/// the old map has slid away.
	/// </summary>
	public void load(int world, int level) {
		if(DEBUG) return;
		GameManager.CurrentScene = "loading";
		
		nextMap = tiled.load("Maps/" + level);
		nextMap.gameObject.name = "" + level;
		nextMap.transform.parent = transform;
		nextMap.transform.localPosition = new Vector3(-13.5f, 8.5f, 0);
		nextMap.SetActive(false);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0,"to", -15,
		                                       "time", .35f,
		                                       "ignoretimescale", true,
		                                       "onUpdate", "onLoadStartUpdate",
		                                       "onComplete", "onLoadStartComplete",
		                                       "easeType", easeTypeIn));
		
		// The banner is shown and refreshed, or hidden, according to tiled.IsAD, which is read
		// after this level's tiled.load call.
		if(!tiled.IsAD) {
			AdvertisementManager.HideBanner();
		}else {
			AdvertisementManager.ShowBanner();
			AdvertisementManager.RefreshBanner();
		}

		// Loading the menu map leaves LastPlayedLevel unchanged, so it keeps the last play level
		// that CloseButton reads.
		if(level != 0) {
			GameManager.LastPlayedLevel = level;
		}
	}
	
	private void onLoadStartUpdate(float val) {
		transform.localPosition = new Vector3(0, val, 0);
		// UI and Intro ride along only when leaving a play level with the UI active.
		if(UI.activeSelf && GameManager.CurrentLevel != 0) {
			UI.transform.localPosition = new Vector3(0, val, -5);
			Intro.transform.localPosition = new Vector3(0, val, -5);
		}
	}
	
	private void onLoadStartComplete() {
		if(currentMap != null) {
			// DestroyImmediate removes the old map now, before the new one is activated below.
			DestroyImmediate(currentMap);
			currentMap = null;
		}

		// The registries are emptied before nextMap.SetActive(true), so anything registered
		// afterwards belongs to the new map.
		clear();
		
		iTween.ValueTo(gameObject, iTween.Hash("from", -15,"to", 0,
		                                       "time", .35f,
		                                       "ignoretimescale", true,
		                                       "onStart", "onLoadCompleteStart",
		                                       "onUpdate", "onLoadCompleteUpdate",
		                                       "onComplete", "onLoadCompleteComplete",
		                                       "easeType", easeTypeOut));
		nextMap.SetActive(true);
		
		if(GameManager.CurrentLevel != 0) {
			levelLabel.alpha = 1;
			levelLabel.text = "level:[0099ff]" + GameManager.CurrentLevel;
			UI.SetActive(false);
			Intro.SetActive(false);
		}else {
			levelLabel.alpha = 0;
			levelLabel.text = "level:[0099ff]" + GameManager.CurrentLevel;
		}

		// Time stays stopped until onLoadCompleteComplete resumes it, which is why the slide-in
		// tween ignores time scale.
		pause();
		deathCountLabel.text = string.Empty;
	}
	
	private void onLoadCompleteStart() {
		if(GameManager.CurrentLevel == 0) {
			UI.SetActive(true);
			Intro.SetActive(true);
			levelManager.refresh();
		}
	}
	
	private void onLoadCompleteUpdate(float val) {
		transform.localPosition = new Vector3(0, val, 0);
		if(GameManager.CurrentLevel == 0) {
			UI.transform.localPosition = new Vector3(0, val, -5);
			Intro.transform.localPosition = new Vector3(0, val, -5);
		}
	}
	
	private void onLoadCompleteComplete() {
		currentMap = nextMap;
		nextMap = null;
		resume();
		
		if(GameManager.CurrentLevel == 0) {
			GameManager.CurrentScene = "main";
		}else {
			GameManager.CurrentScene = "game";
			// The death count restarts at the start of each play level.
			player.DeathCount = 0;
		}
	}

	/// <summary>
	/// Returns to the menu by loading level 0.
	/// </summary>
	public void destroyMap() {
		GameManager.CurrentLevel = 0;
		load(0, 0);
	}
}
