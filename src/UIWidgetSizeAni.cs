/*
 * Grows the UIWidget on this object from its From size to its To size after a start delay, each
 * time the object is enabled. InversTweening shrinks it back to the From size. Width and height
 * run as separate tweens with their own curves and the same duration.
 */
using UnityEngine;

public class UIWidgetSizeAni : MonoBehaviour
{
	public int m_iWidthFrom;
	public int m_iWidthTo;
	public int m_iHeightFrom;
	public int m_iHeightTo;
	public float m_fDuration = 0.2f;
	public float m_fStartDelay = 0.2f;
	public AnimationCurve width_animationCurve = new AnimationCurve(	new Keyframe(0, 0, 0, 1),
	                                                        		new Keyframe(1, 1, 1, 0));
	public AnimationCurve height_animationCurve = new AnimationCurve(	new Keyframe(0, 0, 0, 1),
	                                                                 	new Keyframe(1, 1, 1, 0));
	void OnEnable()
	{
		Tweening();
	}
	public void Tweening()
	{
		// Snaps to the From size at once so the delayed grow never starts from a leftover size.
		// Without a UIWidget it only logs an error and still schedules Init.
		if(transform.GetComponent<UIWidget>())
		{			
			transform.GetComponent<UIWidget>().width = m_iWidthFrom;
			transform.GetComponent<UIWidget>().height = m_iHeightFrom;
		}
		else
			Debug.LogError("not contain UISprite");
		AppTools.waitThenCallback(this, m_fStartDelay, Init);
	}
	public void InversTweening(float _startDelay )
	{
		// Targets the From size, not zero, over m_fDuration.
		AppTools.waitThenCallback(this, _startDelay, delegate {
			TweenWidth tween1 = TweenWidth.Begin (transform.GetComponent<UIWidget>(), m_fDuration, m_iWidthFrom);
			tween1.animationCurve = width_animationCurve;
			TweenHeight tween2 = TweenHeight.Begin (transform.GetComponent<UIWidget>(), m_fDuration, m_iHeightFrom);
			tween2.animationCurve = height_animationCurve;
		});

	}
	void Init()
	{
		TweenWidth tween1 = TweenWidth.Begin (transform.GetComponent<UIWidget>(), m_fDuration, m_iWidthTo);
		tween1.animationCurve = width_animationCurve;
		TweenHeight tween2 = TweenHeight.Begin (transform.GetComponent<UIWidget>(), m_fDuration, m_iHeightTo);
		tween2.animationCurve = height_animationCurve;
	}
}
