// Stand-in for NGUI: the widgets, anchors, drag panel and tools that the game calls; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public float alpha = 1;
}

public class UILabel : UIWidget {
	public string text = string.Empty;
}

public class UISprite : UIWidget {
	public enum Type { Simple, Sliced, Tiled, Filled }

	public string spriteName = string.Empty;

	public virtual Type type {
		get { return Type.Simple; }
	}
}

public class UISlicedSprite : UISprite {
	public override Type type {
		get { return Type.Sliced; }
	}
}

public class UIAnchor : MonoBehaviour {
	public Camera uiCamera;
}

/// <summary>A panel whose contents are dragged by moving its transform.</summary>
public class UIDraggablePanel : MonoBehaviour {
	public void MoveRelative (Vector3 relative) {
		transform.localPosition += relative;
	}
}

public class UIDragPanelContents : MonoBehaviour {
	public UIDraggablePanel draggablePanel;
}

public static class NGUITools {
	public static float soundVolume = 1;

	/// <summary>Instantiates the prefab under the parent at its origin, on the parent's layer.</summary>
	public static GameObject AddChild (GameObject parent, GameObject prefab) {
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}
