/*
 * On each enable, this snaps the local scale to m_vScaleFrom and, after the start delay, tweens it
 * to m_vScaleTo over the duration using the given curve. Disabling the object stops an unfinished
 * tween.
 */
using UnityEngine;

public class UIScaleAni : MonoBehaviour
{
	private TweenScale tween;

	public float m_fDuration = 0.2f;
	public float m_fStartDelay = 0.2f;
	public Vector3 m_vScaleFrom = new Vector3(0,0,0);
	public Vector3 m_vScaleTo = new Vector3(1,1,1);
	
	public AnimationCurve animationCurve = new AnimationCurve(	new Keyframe(0, 0, 0, 1),
	                                                          	                                           	new Keyframe(1, 1, 1, 0));
	void OnEnable()
	{
		transform.localScale = new Vector3(m_vScaleFrom.x, m_vScaleFrom.y, m_vScaleFrom.z);
		AppTools.waitThenCallback(this, m_fStartDelay, Init);
	}
	void OnDisable()
	{

		if(tween != null && tween.enabled == true){
			tween.enabled = false;
		}
	}
	
	void Init()
	{
		tween = TweenScale.Begin(gameObject, m_fDuration, m_vScaleTo);
		tween.duration = m_fDuration;
		tween.animationCurve = animationCurve;
	}
}
