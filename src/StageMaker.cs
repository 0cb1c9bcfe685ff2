using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Its last Awake or Start overwrites current, so with several instances the most recently started
/// one wins.
/// </summary>
public class StageMaker : MonoBehaviour
{
	[System.NonSerialized]public GameModeBase thisGameMode;

	protected List<Vector3> mSpotList;
	
	// signleton
	static public StageMaker current;

    #region Unity Events
	
	// Use this for initialization
	protected virtual void Awake()
	{
		current = this;
	}
	
	// Use this for initialization
	protected virtual void Start ()
	{
		current = this;
	}
	
	#endregion
	
	/// <summary>
	/// Subclasses are expected to override this; the base only logs.
	/// </summary>
	public virtual void begin()
	{
		Debug.Log( "begin() : dont call me" );
	}
}
