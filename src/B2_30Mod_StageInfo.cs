/*
 * Declares a StageInfo subclass for this mode that adds no members.
 */
using UnityEngine;
using UnityEngine.UI;

public class B2_30Mod_StageInfo : StageInfo {

}
