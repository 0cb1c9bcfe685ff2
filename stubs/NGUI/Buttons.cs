// Replacement for NGUI (not available): buttons, toggles and the click NGUI's input would deliver.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public GameObject tweenTarget;
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string disabledSprite;
	[SerializeField] string mNormalSprite;

	public string normalSprite
	{
		get { UISprite s = TargetSprite(); return mNormalSprite == null && s != null ? s.spriteName : mNormalSprite; }
		set { mNormalSprite = value; UISprite s = TargetSprite(); if (s != null) s.spriteName = value; }
	}

	UISprite TargetSprite() { return (tweenTarget ? tweenTarget : gameObject).GetComponent<UISprite>(); }

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mOn;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mOn : startsActive; }
		set
		{
			if (!mStarted) { startsActive = value; return; }
			if (mOn == value) return;
			mOn = value;
			EventDelegate.Execute(onChange);
		}
	}

	void Start()
	{
		mStarted = true;
		mOn = startsActive;
		EventDelegate.Execute(onChange);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}

public static class NGUIInput
{
	// The click NGUI's input delivers to an object: OnClick() on its behaviours (UIButton runs onClick, UIToggle flips).
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider2D col = go.GetComponent<Collider2D>();
		if (col != null && !col.enabled) return false;
		bool any = false;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = EventDelegate.FindMethod(mb.GetType(), "OnClick", 0);
			if (m == null) continue;
			m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
			any = true;
		}
		return any;
	}
}
