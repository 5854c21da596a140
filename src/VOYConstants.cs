/// <summary>
/// Shared level cap and the saved-config file and tag names.
/// </summary>
public class VOYConstants {
	public static int MAX_LEVEL = 85;
	public static  string CONFIG_FILE = "config.dat";
	
	// value
	public static string SOUND_TAG = "sound";
	public static 	string MUSIC_TAG = "music";
}
