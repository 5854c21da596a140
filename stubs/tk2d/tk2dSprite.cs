// Stand-in for 2D Toolkit's sprite: keeps its scale, colour and sprite id; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;
	public int spriteId;
}
