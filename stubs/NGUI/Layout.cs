// Replacement for NGUI (not available): grid layout, scroll view and centring on a child.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start() { Reposition(); }

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int pos = maxPerLine > 0 ? i % maxPerLine : i;
			t.localPosition = new Vector3(pos * cellWidth, -line * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 mStart;
	bool mHasStart;

	// The view's resting place: its local position when first used.
	internal Vector3 start
	{
		get { if (!mHasStart) { mHasStart = true; mStart = transform.localPosition; } return mStart; }
	}

	void Awake() { mStart = start; }

	public void ResetPosition() { transform.localPosition = start; }

	public void UpdatePosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
}

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;

	// Moves the scroll view so the target sits where the view's centre was at rest, then reports.
	public void CenterOn(Transform target)
	{
		UIScrollView sv = GetComponentInParent<UIScrollView>();
		if (sv != null && target != null)
		{
			Transform st = sv.transform;
			Vector3 centre = st.parent != null ? st.parent.TransformPoint(sv.start) : sv.start;
			Vector3 d = centre - target.position;
			d.z = 0f;
			st.position = st.position + d;
		}
		if (onFinished != null) onFinished();
	}
}
