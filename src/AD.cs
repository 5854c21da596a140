/*
 * Attaches a public ad flag, defaulting to true, to a game object.
 */
using UnityEngine;

public class AD : MonoBehaviour {
	public bool ad = true;
}
