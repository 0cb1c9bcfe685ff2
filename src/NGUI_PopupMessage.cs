using UnityEngine;

/// <summary>
/// Message box: showMsgBox sets its labels and shows it; the close button hides it and then calls
/// the callback given with the message.
/// </summary>
public class NGUI_PopupMessage : MonoBehaviour
{
	public UILabel labelTitle;
	public UILabel labelMsg;
	public UIButton btnClose;

	private System.Action callWhenClosed;

	void Awake()
	{
		btnClose.onClick.Add(new EventDelegate(onClick_Close));
	}

	public void showMsgBox(string title_, string msg_, System.Action callWhenClosed_)
	{
		labelTitle.text = title_;
		labelMsg.text = msg_;
		callWhenClosed = callWhenClosed_;
		gameObject.SetActive(true);
	}

	public void onClick_Close()
	{
		gameObject.SetActive(false);

		// Cleared before the call, so a callback that shows a new message keeps its own.
		System.Action call = callWhenClosed;
		callWhenClosed = null;
		if (call != null)
			call();
	}
}
