using UnityEngine;

/// <summary>
/// Parent list that item clicks report to; the click handler has no body.
/// </summary>
public class NGUI_CustomListBox : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void onClick_T1()
	{
	}
}
