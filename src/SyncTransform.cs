/*
 * Copies another transform's world position and, if enabled, its local scale onto this one in
 * LateUpdate, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SyncTransform : MonoBehaviour {

	public bool syncPosition = true;
	public bool syncScale = false;

	public Transform origin;

	void LateUpdate()
	{
		if(syncPosition == true)
		{
			transform.position = origin.position;
		}

		if(syncScale == true)
		{
			transform.localScale = origin.localScale;
		}
	}

}
