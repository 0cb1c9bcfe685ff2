/*
 * On Start, finds the NGUI_CustomListBox above this object and sets its UIButton's click to
 * OnClickMe, which forwards to the list box's onClick_T1.
 */
using UnityEngine;

public class NGUI_ListBoxItemClick : MonoBehaviour
{
	NGUI_CustomListBox listBox; // reference

	// Use this for initialization
	void Start ()
	{
		listBox = gameObject.GetComponentInParent<NGUI_CustomListBox>();
		
		UIButton button = GetComponent<UIButton>();
		EventDelegate ed_temp = new EventDelegate(this, "OnClickMe");
		// Fixes the delegate's first argument; OnClickMe ignores it.
		ed_temp.parameters[0].value = 123;
		EventDelegate.Set(button.onClick, ed_temp);
	}
	
	void OnClickMe( int num )
	{
		listBox.onClick_T1();
	}
}
