/*
 * Snaps this object to an edge or corner of targetCam's view each LateUpdate while alawaysUpdate
 * is set and a camera is known. The view rectangle is found at the object's distance from the
 * camera, and the chosen sides set x or y. Awake fills targetCam with the main camera only when
 * the object has no parent.
 */
using UnityEngine;

/**
 * @class ObjectPivotWithCamera
 * @brief Object pivot with camera setting
 */
public class ObjectPivotWithCamera : MonoBehaviour
{
	public enum PivotHorz
	{
		Center = 0,
		Left,
		Right,
	}

	public enum PivotVert
	{
		Center = 0,
		Top,
		Bottom,
	}

	public Camera targetCam;
	public ObjectPivotWithCamera.PivotHorz horzPivot;
	public ObjectPivotWithCamera.PivotVert vertPivot;
	public bool alawaysUpdate = true;

	void Awake()
	{
		if (gameObject.transform.parent == null)
			targetCam = Camera.main;
	}
	
	void LateUpdate()
	{
		if (true == alawaysUpdate)
		{
			if (null != targetCam)
			{
				updatePosition();
			}
		}
	}

	public void updatePosition()
	{
		// The straight-line distance serves as viewport depth, so for a perspective camera the
		// corners are those of the frustum slice that far ahead.
		var distance = Vector3.Distance(this.transform.position, targetCam.transform.position);

		Vector3 v3Temp = new Vector3(0.0f, 0.0f, distance);
		Vector3 leftBottom = targetCam.ViewportToWorldPoint(v3Temp);
		
		v3Temp.Set(1.0f, 1.0f, distance);
		Vector3 rightTop = targetCam.ViewportToWorldPoint(v3Temp);
        // Because this starts at zero, choosing Center on an axis puts that coordinate at world 0,
        // not at the view's middle; only z is kept from the current position.
        Vector3 v3Adjusted = Vector3.zero;
        v3Adjusted.z = transform.position.z;

	    if ( ObjectPivotWithCamera.PivotVert.Top == vertPivot )
	    {
	        v3Adjusted.y = rightTop.y;
	    }
	    else if ( ObjectPivotWithCamera.PivotVert.Bottom == vertPivot )
	    {
	        v3Adjusted.y = leftBottom.y;
	    }

	    if ( ObjectPivotWithCamera.PivotHorz.Left == horzPivot )
	    {
	        v3Adjusted.x = leftBottom.x;
	    }
	    else if ( ObjectPivotWithCamera.PivotHorz.Right == horzPivot )
	    {
	        v3Adjusted.x = rightTop.x;
	    }

		gameObject.transform.position = v3Adjusted;
	}
}
