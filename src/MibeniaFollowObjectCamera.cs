using UnityEngine;

/** @class MibeniaFollowObjectCamera
 *  @brief Set target obj to follow.
 *  @remarks Unity 5.1.x 2D, latest now. Assume position of camera object is fixed. */
public class MibeniaFollowObjectCamera : MonoBehaviour {

	/// <summary>Object to follow with camera</summary>
	public Transform followObject;
	/// <summary>Following speed</summary>
	public float followTime = 1.0f;
	/// <summary>
	/// Not serialized, so it is true after every load.
	/// </summary>
	[System.NonSerialized] public bool followOn = true;

	/// <summary>Axis Off. if it is true, it will not vary along this axis , but last position.</summary>
	public bool xOff = false;
	public bool yOff = false;
	public bool zOff = true;
	protected Vector3 myPosition;
	protected Vector3 cachedPosition = Vector3.one;
	/// <summary>
	/// SmoothDamp carries this velocity between frames. It starts at rest.
	/// </summary>
	protected Vector3 dampVelocity = Vector3.zero;

	void Start()
	{
		myPosition = this.transform.position;
		// Only Start sets this. Locked axes are always held at the start position.
		cachedPosition = new Vector3(myPosition.x, myPosition.y, myPosition.z);
	}

	void Update()
	{
		if (followOn && followObject != null)
		{
			// Follows from myPosition, not from the transform, so outside moves to the transform
			// are overwritten while following.
			myPosition = Vector3.SmoothDamp(myPosition, followObject.position, ref dampVelocity, followTime);
			
			if (xOff)	myPosition.x = cachedPosition.x;
			if (yOff)	myPosition.y = cachedPosition.y;
			if (zOff)	myPosition.z = cachedPosition.z;
			
			this.transform.position = myPosition;
		}
	}
	
	public void setAxisLock(bool x, bool y, bool z)
	{
		xOff = x;
		yOff = y;
		zOff = z;
	}
	
	/// <summary> set position and update cache if needed.</summary>
	/// <remarks> not use moving to this position.</remarks>
	public void setPosition(Vector3 newPos_)
	{
		// cachedPosition is not touched here. While followOn is true, locked axes return to their
		// start values on the next Update.
		myPosition = new Vector3(newPos_.x, newPos_.y, newPos_.z);
		this.transform.position = myPosition;

		Debug.Log("MibeniaFollowObjectCamera.position: "+ this.transform.position.ToString());
	}
}
