/*
 * A StageMaker subclass whose Start only runs the base Start.
 */
using UnityEngine;
using UnityEngine.UI;

using ____GENERAL_DEFINES;
using ____GENERAL_FUNCS;

public class B2_30Mod_StageMaker : StageMaker {

	protected override void Start()
	{
		base.Start ();
	}
}
