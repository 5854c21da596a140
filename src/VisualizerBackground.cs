using UnityEngine;

/**
 * VisualizerBackground 애니메이션 빈 껍데기.
 * 
 * @date 2014/08/26
 */
public class VisualizerBackground : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void Update () {
	}		
	
	/// <summary>
	/// Writes a fixed line to the log.
	/// </summary>
	private void test() {
		Debug.Log("test");
	}
}
