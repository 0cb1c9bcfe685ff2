/*
 * Returns its GameObject to the owning pool a set number of seconds after each enable; a time of
 * zero or less turns the timer off.
 */
using UnityEngine;
using System.Collections;

public class DeactivateSelf4Pool : MonoBehaviour {

	[HideInInspector]
	public MibeniaObjectPool2 objectPool;
	public float deactivateTime = 2.0f;

	void OnEnable()
	{
		if(deactivateTime > 0.0f)
		{
			StartCoroutine(deactivate(deactivateTime));
		}
	}

	IEnumerator deactivate(float time_)
	{
		yield return new WaitForSeconds(time_);

		deactive();
	}

	public void deactive()
	{
		if(objectPool != null)
		{
			objectPool.deactiveObject(this.gameObject);
		}
	}
}
