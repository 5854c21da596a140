using UnityEngine;

/// <summary>
/// Plain block with no behaviour of its own; everything comes from Block.
/// </summary>
public class Box : Block {
	
	// Use this for initialization
	void Start () {
		init();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
