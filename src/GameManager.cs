/*
 * Provides one persistent game controller that holds the current level, the background music and
 * each level's best death count, saved with ES2. The static instance property finds or creates the
 * object and runs init on that first access. init loads the saved clear records, creates the user
 * info and asks the Android activity for device details, which come back through
 * deleGetUserInformation. clearLevel updates the records, and lastClearLevel and
 * getDeathCountInLevel read them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Boomlagoon.JSON;


public class GameManager : MonoBehaviour {
  private string currentLevel;

  private Dictionary<int, int> clearLevelInfo;
  private string clearLevelKey;

  private UserInfo userInfo;

  public static GameManager self = null;
  public static GameManager instance
  {
    get
    {
      // Lazily resolves the singleton: an existing scene object is reused, otherwise a new one is
      // created, and init runs only on this first resolution.
      if ( self == null )
      {
        self = FindObjectOfType( typeof( GameManager ) ) as GameManager;

        if ( self == null )
        {
          self = new GameObject( "GameManager", typeof( GameManager ) ).GetComponent<GameManager>();
        }

        self.init();
      }

      return self;
    }
  }

  void OnApplicationQuit()
  {
    // Clearing the static reference on quit means a later access builds and initialises a fresh
    // instance.
    self = null;
  }


  public void init()
  {
    loadMusic();

    currentLevel = "_#" + 0 + "#_";

    //////////////////////////////////////////////////////////////////////////////////////////
    // 초기 한 번만 로딩
    //////////////////////////////////////////////////////////////////////////////////////////
    clearLevelKey     = "ClearLevelInfo";

    CurrentScene = "main";

    if ( ES2.Exists( clearLevelKey ) ) {
      clearLevelInfo = ES2.LoadDictionary<int, int>( clearLevelKey );
    }
    else {
      clearLevelInfo = new Dictionary<int, int>();
    }

    userInfo = new UserInfo();

    // userInfo is created above so the callback has an object to fill; the activity receives this
    // object's name and the callback method's name.
    AndroidJavaClass plugin = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject context = plugin.GetStatic<AndroidJavaObject>("currentActivity");
    context.Call("getInformation", "GameManager", "deleGetUserInformation");

    LastPlayedLevel = 0;
    ES2.Save( LastPlayedLevel, Analytics.LOCAL_KEY );
  }

  void deleGetUserInformation( string jsonStr )
  {
    userInfo.json = jsonStr;

    JSONObject data = JSONObject.Parse( jsonStr );

    userInfo.id       = data.GetString( "id" );
    userInfo.device   = data.GetString( "device" );
    userInfo.os       = data.GetString( "os" );
    userInfo.location = data.GetString( "location" );
    userInfo.version  = data.GetString( "version" );
  }

  void Awake() {
    DontDestroyOnLoad( this );
  }

  void loadMusic() {
    gameObject.AddComponent<AudioSource>();
    audio.clip = Resources.Load("Audios/bg", typeof(AudioClip)) as AudioClip;
  }

  public void playMusic() {
    audio.loop = true;
    audio.Play();
  }

  public void pauseMusic() {
    audio.Pause();
  }

  public static int CurrentLevel
  {
    get {
      string levelStr = instance.currentLevel;
      // The value is stored as "_#n#_", so stripping both characters leaves the number: 5 becomes
      // "_#5#_", then "5", then 5.
      levelStr = levelStr.Replace( "_", string.Empty );
      levelStr = levelStr.Replace( "#", string.Empty );

      return int.Parse( levelStr );
    }

    set {
      instance.currentLevel = "_#" + value + "#_";
    }
  }


  /// <summary>
  /// Keeps the lowest death count for each level and saves only when a record is added or improved.
  /// </summary>
  public void clearLevel(int level, int deathCount) {
    if( clearLevelInfo.ContainsKey( level ) ){
      if(deathCount < clearLevelInfo[level]){  // 기존 클리어 기록보다 낮은 횟수 클리어한 경우
        clearLevelInfo[level] = deathCount;
        ES2.Save( clearLevelInfo, clearLevelKey );
      }
    }else{  // 기록이 없는 경우
      clearLevelInfo.Add( level, deathCount );
      ES2.Save( clearLevelInfo, clearLevelKey );
    }
  }

  public int lastClearLevel()
  {
    // Checks keys from the record count down to 1 and returns the first one present; with levels 1
    // to 3 recorded it returns 3, and with none it returns 0.
    int count = clearLevelInfo.Count;

    for (int i = count; i > 0; i--) {
      if( clearLevelInfo.ContainsKey( i ) ){
        return i;
      }
    }
    return 0;
  }

  public int getDeathCountInLevel(int level){
    if( clearLevelInfo.ContainsKey( level ) ){
      return clearLevelInfo[level];
    }else{
      // -1 marks a level that has no clear record.
      return -1;
    }
  }

  public static string CurrentScene
  {
    get;
    set;
  }


  public static bool IsSound
  {
    get;
    set;
  }


  public static bool IsMusic
  {
    get;
    set;
  }


  public static int LastPlayedLevel
  {
    get;
    set;
  }

  public static UserInfo User
  {
    get
    {
      return instance.userInfo;
    }
  }
}
