using UnityEngine;

/** @class OATargetObject
 *  @brief target object and its activation state for ObjectActivator. */
[System.Serializable]
public class OATargetObject
{
	/// <summary>
	/// The state written to target when ObjectActivator.whenActive runs.
	/// </summary>
	[SerializeField] public bool active;
	[SerializeField] public GameObject target;
}
