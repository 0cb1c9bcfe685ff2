/*
 * Each LateUpdate, while alawaysUpdate is set and a parent object is known, moves this object so
 * the chosen edge or its center sits on that object's world position. Awake takes the transform
 * parent, replacing any inspector value; with no parent the inspector value stays.
 */
using UnityEngine;

/**
 * @class ObjectPivot
 * @brief 오브젝트의 피벗 지점을 부모 기준 쉽게 지정.
 */
public class ObjectPivot : MonoBehaviour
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

	public GameObject parentObj;
	public ObjectPivot.PivotHorz horzPivot;
	public ObjectPivot.PivotVert vertPivot;
	public bool alawaysUpdate = true;

	void Awake()
	{
		if (gameObject.transform.parent != null)
			parentObj = gameObject.transform.parent.gameObject;
	}
	
	void LateUpdate()
	{
		if (true == alawaysUpdate)
		{
			if (null != parentObj)
			{
				updatePosition();
			}
		}
	}

	public void updatePosition()
	{
		Vector3 selfScale = gameObject.transform.localScale;
		Vector3 parentPosition = parentObj.transform.position;
		Vector3 v3Temp = new Vector3(parentPosition.x, parentPosition.y, parentPosition.z);

		// Offsets are half of localScale, e.g. Top with scale y 2 puts the center 1 unit below the
		// parent, so the top edge of a unit-sized mesh lands on it.
		if (ObjectPivot.PivotVert.Top == vertPivot)
			v3Temp.y -= (selfScale.y * 0.5f);
		else if (ObjectPivot.PivotVert.Bottom == vertPivot)
			v3Temp.y += (selfScale.y * 0.5f);

		if (ObjectPivot.PivotHorz.Left == horzPivot)
			v3Temp.x += (selfScale.x * 0.5f);
		else if (ObjectPivot.PivotHorz.Right == horzPivot)
			v3Temp.x -= (selfScale.x * 0.5f);

		gameObject.transform.position = v3Temp;
	}
}
