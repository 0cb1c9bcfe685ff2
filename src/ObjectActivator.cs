/*
 * Sets each listed GameObject's active state to its paired flag, either when whenActive is called
 * directly or at the single Unity lifecycle event chosen by timing. Manual means no event triggers
 * it, and entries with no target are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

/** @class ObjectActivator
 *  @brief manage activation of objects.*/
public class ObjectActivator : MonoBehaviour
{
	public enum When
	{
		Manual = 0,
		OnAwake,
		OnStart,
		OnEnable,
		OnDisable,
	}

	public When timing = When.Manual;
	public List<OATargetObject> targetObjects;

	// Use this for initialization
	void Awake()
	{
		if (timing == When.OnAwake)
		{
			whenActive();
		}
	}

	void Start ()
	{
		if (timing == When.OnStart)
		{
			whenActive();
		}
	}

	void OnEnable()
	{
	    if (timing == When.OnEnable)
	    {
	        whenActive();
	    }
	}

	void OnDisable()
	{
	    if (timing == When.OnDisable)
	    {
	        whenActive();
	    }
	}

	public void whenActive ()
	{
		// Entries are applied in list order, so when two entries share a target the later flag
		// wins.
		for (int i = 0; i < targetObjects.Count; i++)
		{
			if (null != targetObjects[i].target)
			{
				targetObjects[i].target.SetActive(targetObjects[i].active);
			}
		}
	}
}
