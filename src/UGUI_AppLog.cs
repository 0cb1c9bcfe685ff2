/*
 * Shows the latest uiReact.applog message in a Text label while enabled.
 */
using UnityEngine;


using UnityEngine.UI;

public class UGUI_AppLog : MonoBehaviour
{
	public Text msgLabel;

	void OnEnable()
	{
		uiReact.applog += addMessage;
	}

	void OnDisable()
	{
		uiReact.applog -= addMessage;
	}

	public void addMessage(string msg_)
	{
		msgLabel.text = msg_;
	}
}
