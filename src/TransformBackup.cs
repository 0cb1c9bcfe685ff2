/*
 * Snapshots a transform's local and world position, rotation and local scale, and writes them back
 * onto a transform later.
 */
using UnityEngine;

public class TransformBackup
{
	public Vector3 localPosition;
	public Vector3 position;

	public Quaternion localRotation;
	public Quaternion rotation;

	public Vector3 localScale;


	public void save(Transform origin)
	{
		localPosition = new Vector3(origin.localPosition.x, origin.localPosition.y, origin.localPosition.z);
		position = new Vector3(origin.position.x, origin.position.y, origin.position.z);

		localRotation.eulerAngles = origin.localRotation.eulerAngles;
		rotation.eulerAngles = origin.rotation.eulerAngles;

		localScale = new Vector3(origin.localScale.x, origin.localScale.y, origin.localScale.z);

	}

	public void save(GameObject gameObj_)
	{
		save(gameObj_.transform);
	}



	public void load(Transform destination)
	{
		destination.localPosition = localPosition;
		// The world position and rotation are set after the local ones and override them, so the
		// saved world pose is what remains, even under another parent.
		destination.position = position;

		destination.localRotation = localRotation;
		destination.rotation = rotation;

		destination.localScale = localScale;


	}

	public void load(GameObject gameObj_)
	{
		load(gameObj_.transform);
	}
}
