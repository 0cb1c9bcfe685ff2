/*
 * Places this object where pivotObject appears on screen, but in a second camera's world: the
 * target's position goes through cameraFrom's viewport into cameraTo, then shifts by half of
 * localScale so the chosen edge lands there. It runs each LateUpdate while alawaysUpdate is set
 * and pivotObject exists, and both cameras must be assigned before it runs.
 */
using UnityEngine;

/**
 * @class ObjectPivotBetween2Camera
 * @brief Object pivot between camera with input area
 */
public class ObjectPivotBetween2Camera : MonoBehaviour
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

    public Camera cameraFrom;
    public Camera cameraTo;
	public GameObject pivotObject;
	public ObjectPivotBetween2Camera.PivotHorz horzPivot;
	public ObjectPivotBetween2Camera.PivotVert vertPivot;
    public bool alawaysUpdate = true;
    public bool syncWithZAxis = false;

	void LateUpdate()
	{
		if (null != pivotObject && true == alawaysUpdate)
		{
			updatePosition();
		}
	}

	public void updatePosition()
	{
	    float originZ;
		Vector3 selfPos = gameObject.transform.position;
	    originZ = selfPos.z;
        
		Vector3 selfScale = gameObject.transform.localScale;
        // The viewport point keeps its z as depth in front of cameraFrom, and cameraTo reuses that
        // z as its own depth, so the result lies that far in front of cameraTo.
        Vector3 adjustPosition = cameraTo.ViewportToWorldPoint(cameraFrom.WorldToViewportPoint(pivotObject.transform.position));
        Vector3 v3Temp = adjustPosition;

        if (ObjectPivotBetween2Camera.PivotVert.Top == vertPivot)
			v3Temp.y -= (selfScale.y * 0.5f);
		else if (ObjectPivotBetween2Camera.PivotVert.Bottom == vertPivot)
			v3Temp.y += (selfScale.y * 0.5f);

		if (ObjectPivotBetween2Camera.PivotHorz.Left == horzPivot)
			v3Temp.x += (selfScale.x * 0.5f);
		else if (ObjectPivotBetween2Camera.PivotHorz.Right == horzPivot)
			v3Temp.x -= (selfScale.x * 0.5f);

	    // Unless syncWithZAxis is set, the object keeps its own z and only x and y follow the
	    // target.
	    if ( false == syncWithZAxis )
	    {
	        v3Temp.z = originZ;
	    }

		gameObject.transform.position = v3Temp;
	}
}
