/// <summary>
/// The side of a block that the player touched.
/// </summary>
public class ColliderDirection {
	public const int TOP = 0;
	public const int BOTTOM = 1;
	public const int LEFT = 2;
	public const int RIGHT = 3;
}
