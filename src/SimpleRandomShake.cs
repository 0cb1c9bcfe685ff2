/*
 * Every frame while autoStart is on, places this object at a random point within raidus of its
 * start position, on the enabled axes only.
 */
using UnityEngine;

public class SimpleRandomShake: MonoBehaviour {

	public float raidus = 0.5f;


	[Tooltip("1 : on, 0 : off")]
	public Vector3 activeAxis = Vector3.zero;

	public bool autoStart = true;
	
	private Vector3 cachedPosition = Vector3.one;
	
	
	void Start () {
		cachedPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
	}

	void LateUpdate () {
		if(autoStart)
		{
			shakeIt();
		}
	}
	
	private void shakeIt()
	{
		Vector3 pos = Random.insideUnitSphere * raidus;
		
		#region axes control
		// Any non-zero component enables that axis; an all-zero activeAxis keeps the object at its
		// start.
		if(activeAxis.x == 0.0f)
		{
			pos.x = 0.0f;
		}
		
		if(activeAxis.y == 0.0f)
		{
			pos.y = 0.0f;
		}

		if(activeAxis.z == 0.0f)
		{
			pos.z = 0.0f;
		}
		#endregion
		
		transform.position = new Vector3(cachedPosition.x + pos.x , cachedPosition.y + pos.y, cachedPosition.z + pos.z);
	}

	
}
