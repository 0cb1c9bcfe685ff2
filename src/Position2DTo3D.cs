/*
 * Each LateUpdate, also in the editor, moves this object to the position
 * AppTools.changePosition2DTo3D computes from a 2D pivot and both cameras.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Position2DTo3D : MonoBehaviour {


	public Camera camera3D;
	public Camera camera2D;

	public GameObject pivot2DObj;
	public GameObject target3DObj;

	public bool alawaysUpdate = true;

	void Awake()
	{
		// This overwrites any target set in the Inspector with this object.
		target3DObj = gameObject;

	}

	void LateUpdate()
	{
		if(alawaysUpdate)
		{
			updatePosition();
		}
	}


	public void updatePosition()
	{
		if(camera3D == null || camera2D == null || pivot2DObj == null || target3DObj == null)
		{
			return;
		}

		Vector3 result = AppTools.changePosition2DTo3D(camera2D, pivot2DObj, camera3D, target3DObj);

		target3DObj.transform.position = result;

	}

}
