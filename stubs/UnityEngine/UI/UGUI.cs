// Stand-in for Unity's uGUI (not rebuilt): graphics, text, image, slider, toggle, button, and the click its input delivers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		[SerializeField] float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : MonoBehaviour
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : MonoBehaviour
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public float minValue;
		public float maxValue = 1f;
		[SerializeField] float m_Value;
		public SliderEvent onValueChanged = new SliderEvent();

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class ToggleGroup : MonoBehaviour
	{
		[NonSerialized] internal readonly List<Toggle> toggles = new List<Toggle>();

		internal void NotifyOn(Toggle on)
		{
			foreach (Toggle t in toggles.ToArray())
				if (t != on && t) t.isOn = false;
		}

		internal bool AnyOtherOn(Toggle t)
		{
			foreach (Toggle o in toggles)
				if (o != t && o && o.isOn) return true;
			return false;
		}
	}

	public class Toggle : MonoBehaviour
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] ToggleGroup m_Group;
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.toggles.Remove(this);
				m_Group = value;
				Register();
			}
		}

		void Register()
		{
			if (m_Group != null && !m_Group.toggles.Contains(this)) m_Group.toggles.Add(this);
		}

		void OnEnable() { Register(); }

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				Register();
				// Refuses to turn off a group's last toggle that is on, as if allowSwitchOff were
				// false, unlike Unity, which allows it when the group's allowSwitchOff is set.
				if (!value && m_Group != null && !m_Group.AnyOtherOn(this)) value = true;
				if (value == m_IsOn) return;
				m_IsOn = value;
				if (value && m_Group != null) m_Group.NotifyOn(this);
				onValueChanged.Invoke(value);
			}
		}
	}

	public static class UGUIInput
	{
		// The click uGUI's input delivers: a Button runs onClick, a Toggle flips.
		public static bool Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			Button b = go.GetComponent<Button>();
			if (b != null && b.enabled) { b.onClick.Invoke(); return true; }
			Toggle t = go.GetComponent<Toggle>();
			if (t != null && t.enabled) { t.isOn = !t.isOn; return true; }
			return false;
		}
	}
}
