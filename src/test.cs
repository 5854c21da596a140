/*
 * Sends one fixed exit event through Analytics on start, built from named properties plus the
 * device, OS and location from GameManager.User.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Analytics.sendOnExit (
			new Analytics.Property("game", "voy"),
			new Analytics.Property("id", "sample_user"), 
			new Analytics.Property("device", GameManager.User.device),
			new Analytics.Property("os", GameManager.User.os),
			new Analytics.Property("location", GameManager.User.location),
			new Analytics.Property("type", "1"),
			new Analytics.Property("exitLevel", "4"),
			new Analytics.Property("exitDeath", "3"),
			new Analytics.Property("version", "4")
			);
	}	
}
