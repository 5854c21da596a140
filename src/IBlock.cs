using UnityEngine;

/// <summary>
/// What GameMap and GameMapTiled ask of every block built from a map.
/// </summary>
public interface IBlock {
	void reset();
	void setProperties(XMLProperty[] properties);
	void onCollisionPlayer(GameObject obj, int direction);
}
