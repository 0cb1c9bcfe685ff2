/*
 * Eases this object toward a followed transform with SmoothDamp each frame while followOn is set,
 * holding locked axes at their start values. Start records that start position, and the locks read
 * from it. setPosition moves the object directly without changing the stored start.
 */
using UnityEngine;
using System;

public class SimpleFollowObject : MonoBehaviour {

	public Transform followObject;

	public float followTime = 1.0f; //damptime

	public enum Style
	{
		AlwaysFollow,
		FollowAtLongDistance,
	};

	public Style movStyle = Style.FollowAtLongDistance;


	[NonSerialized]
	public bool followOn = true;

	public bool lockX = false;
	public bool lockY = false;
	public bool lockZ = true;


	public Action<bool> onStopped;

	/// <summary>
	/// Position driven by SmoothDamp, kept apart from transform.position so the axis locks apply
	/// before it is written.
	/// </summary>
	protected Vector3 myPosition;

	/// <summary>
	/// Position recorded at Start; locked axes are reset to it each move.
	/// </summary>
	protected Vector3 cachedPosition = Vector3.one;

	protected Vector3 dampVelocity = Vector3.zero;


	void Start () {

		myPosition = transform.position;

		cachedPosition = new Vector3(myPosition.x, myPosition.y, myPosition.z);

	}
	
	// Update is called once per frame
	void Update () {

		if(followObject == null)
			return;

		if(followOn == true)
		{
			move();
		}
		
	}

	void checkLockAxis()
	{
		if(lockX == true)
		{
			myPosition.x = cachedPosition.x;
		}

		if(lockY == true)
		{
			myPosition.y = cachedPosition.y;
		}

		if(lockZ == true)
		{
			myPosition.z = cachedPosition.z;
		}
	}

	void move()
	{
		// dampVelocity carries between frames so SmoothDamp eases over roughly followTime seconds.
		myPosition = Vector3.SmoothDamp(myPosition, followObject.position, ref dampVelocity, followTime);

		checkLockAxis();

		transform.position = myPosition;
	}

	void moveToFollowObject()
	{

		myPosition = followObject.position;

		checkLockAxis();

		transform.position = myPosition;
	}

	public bool isFar()
	{
		float distance = Vector3.Distance(transform.position, followObject.position);

		// Any distance of 0.2 world units or more counts as far.
		if(distance >= 0.2f)
			return true;

		return false;
	}

	public void setAxisLock(bool x, bool y, bool z)
	{
		lockX = x;
		lockY = y;
		lockZ = z;
	}

	public void setPosition(Vector3 newPos_)
	{
		myPosition = new Vector3(newPos_.x, newPos_.y, newPos_.z);


		transform.position = myPosition;


		
		Debug.Log ("SimpleFollowObject.position: " + transform.position);
	}
}
