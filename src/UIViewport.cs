using UnityEngine;

/// <summary>
/// This script is used for in-game previews. It will change the camera's viewport rect, resizing
/// the drawn viewport's window to where the specified game object is -- in screen space.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Normalized viewport rect. Screen y grows upward, so bottomRight gives the bottom
            // edge. Example: on 1000x500 with v0 (100,400) and v1 (300,200), rect is (0.1, 0.4,
            // 0.2, 0.4).
            Rect rect = new Rect(v0.x / Screen.width, v1.y / Screen.height,
                (v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);

            // Scales the view with the window height. fullSize 1 and height 0.4 give 0.4.
            float size = fullSize * rect.height;
            // Assigns only on change, since this runs every frame.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
