/*
 * Spins its transform every frame at the given degrees per second on each axis, in local space or,
 * with local off, in world space.
 */
using UnityEngine;

public class ParticleRotateThis : MonoBehaviour {

	public float rotationSpeedX = 90.0f;
	public float rotationSpeedY = 0.0f;
	public float rotationSpeedZ = 0.0f;

	public bool local = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(local)
		{
			transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime);


		}

		if(!local)
		{
			transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime, Space.World);
		}
	}
}
