/*
 * Posts exit statistics as JSON to a fixed URL from a lazily created MonoBehaviour that survives
 * scene loads. The level overload of sendOnExit builds the property list, mostly from
 * GameManager.User. The params overload goes through instance, which packs the properties into one
 * JSON object. It then starts a coroutine that posts the object as the form field json and prints
 * the reply on success.
 */
using System.Collections;
using Boomlagoon.JSON;

using UnityEngine;

public class Analytics : MonoBehaviour {

	public static string LOCAL_KEY = "LastPlayedLevel";
	
	private static Analytics self;
	/// <summary>
	/// Reuses an Analytics found in the scene or creates one on a new game object, then calls init
	/// only when the cached reference was empty.
	/// </summary>
	public static Analytics instance 
	{
	    get
	    {
	        if (null == self)
	        {
	            self = FindObjectOfType(typeof(Analytics)) as Analytics;
	            
	            if (null == self)
	            {
	                self = new GameObject("Analytics", typeof(Analytics)).GetComponent<Analytics>();
	            }
	            
	            self.init();
	        }
	        
	        return self;
	    }
	}

	private static string URL = "http://203.0.113.10/apps/analytics/dataCollector.php";

    void OnApplicationQuit()
    {
		// Clears the cached reference on quit, so a later instance access searches or creates
		// again.
		self = null;
    }
	
	public class Property
	{
		public string name;
		public string val;
		
		public Property(string name, string val)
		{
			this.name = name;
			this.val = val;
		}
	}
	
	void Awake()
	{
		// Keeps the analytics object alive across scene loads.
		DontDestroyOnLoad(this);
	}
	
	public void init() {
	}

	public static void sendOnExit(int level, int deathCount)
	{
		sendOnExit(new Analytics.Property[] {
			new Analytics.Property("game", "voy"),
			new Analytics.Property("id", GameManager.User.id),
            new Analytics.Property("device", GameManager.User.device),
            new Analytics.Property("os", GameManager.User.os),
            new Analytics.Property("location", GameManager.User.location),
            new Analytics.Property("type", "1"),
            new Analytics.Property("exitLevel", level.ToString()),
            new Analytics.Property("exitDeath", deathCount.ToString()),
            new Analytics.Property("version", GameManager.User.version)
		});
	}

	public static void sendOnExit(params Analytics.Property[] properties)
	{
		instance.__sendOnExit(properties);
	}
		
	/// <summary>
	/// A null properties array still posts an empty JSON object.
	/// </summary>
	private void __sendOnExit(Analytics.Property[] properties)
	{
        JSONObject jsonObject = new JSONObject();
        if (properties != null)
        {
            foreach (Property prop in properties)
            {
                jsonObject.Add(prop.name, prop.val);
            }
        }
        StartCoroutine(post(URL, jsonObject.ToString()));
	}
	
    IEnumerator post(string URL, string data) {
        WWWForm form = new WWWForm();
        form.AddField("json", data);
			
        using (WWW www = new WWW(URL, form))
        {
            // Waits for the request to finish before reading error; on failure nothing is printed
            // or retried.
            yield return www;

            if (www.error == null)
            {
				print(www.text);
            }
        }
    }

}

/// <summary>
/// Holds user details as settable string properties.
/// </summary>
public class UserInfo
{
    public string id { get; set; }
    public string device { get; set; }
    public string os { get; set; }
    public string location { get; set; }
    public string version { get; set; }
    public string json { get; set; }
}
