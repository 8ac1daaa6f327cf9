using UnityEngine;
/// <summary>
/// Fits this camera's viewport to the screen area between 'topLeft' and 'bottomRight'
/// as seen by 'sourceCamera', and scales the orthographic size to that area's height.
/// The script must be attached to a camera.
/// </summary>
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// The viewport rect is in screen fractions (0..1), taken from where the two anchors appear in
	/// sourceCamera.
	/// </summary>
	public Camera sourceCamera;
    public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	Camera mCam;
	
	void Start ()
	{
		// Cached once; LateUpdate depends on Start having run first.
		mCam = camera;
		// If no source camera was specified, use the main camera
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
		
	void LateUpdate()
	{
        // With either anchor unset, the rect and orthographic size keep their last values.
        if (topLeft != null && bottomRight != null)
		{
            // WorldToScreenPoint gives pixels with the origin at bottom-left. For example, topLeft
            // (100,600) and bottomRight (500,200) on a 1000x800 screen give the rect (0.1, 0.25,
            // 0.4, 0.5) and a size of fullSize*0.5.
            Vector3 topLeftScreenPos = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 bottomRightScreenPos = sourceCamera.WorldToScreenPoint(bottomRight.position);
					
			// Portion of the screen this camera will be drawn on
			Rect rect = new Rect(
                topLeftScreenPos.x / Screen.width,
                bottomRightScreenPos.y / Screen.height,
                (bottomRightScreenPos.x - topLeftScreenPos.x) / Screen.width,
                (topLeftScreenPos.y - bottomRightScreenPos.y) / Screen.height);
			
			// Orthographic size scaled to the portion of the screen
			float distToEdge = fullSize * rect.height;
		
			// Apply the rect to this camera
			if (rect != mCam.rect)
			{
				mCam.rect = rect;
			}
			// Set the orthographic size
			if (mCam.orthographicSize != distToEdge)
			{
				mCam.orthographicSize = distToEdge;
			}
		}
	}
}
