using UnityEngine;

public class VectorUtil {
	/// <summary>
	/// Reads "(x,y)" as Saw.getProperties writes it.
	/// </summary>
	public static Vector2 Parse(string text) {
		string[] values = text.Trim('(', ')', ' ').Split(',');
		return new Vector2(float.Parse(values[0]), float.Parse(values[1]));
	}
}
