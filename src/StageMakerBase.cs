using UnityEngine;
using System.Collections.Generic;

using EnumCalc;

/// <summary>
/// Same fields as StageMaker, without the static current reference.
/// </summary>
public class StageMakerBase : MonoBehaviour
{
	[System.NonSerialized]public GameModeBase thisGameMode;

	protected List<Vector3> mSpotList;
	
	public virtual void begin()
	{
		Debug.Log( "begin() : dont call me" );
	}
}
