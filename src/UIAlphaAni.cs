/*
 * Fades the alpha of the NGUI widget on this object. Enabling it resets the colour to white at the
 * first-phase start alpha, waits the start delay, and then Init fades to the first-phase target.
 * If a loop mode is set, Init hands over to a repeating Loop or PingPong fade between the loop
 * alphas. InversTweening and forciblyAlphaTween let other scripts schedule one-shot fades with a
 * finish callback. The tween field holds the most recently begun tween and is exposed through
 * GTween.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAlphaAni : MonoBehaviour
{
	private UISprite m_sprite;
	private UILabel m_label;
	private UIWidget m_widget;
	private TweenAlpha tween;
	public TweenAlpha GTween { get{return tween;} }


	[Header("BtnSet")]
	public bool BTN_TargetNULL;
	
	[Header("StartAlpha")]
	public float m_fFirst_StartDelay;
	public float m_fFirst_Duration;
	public float m_fFirst_AlphaFrom;
	public float m_fFirst_AlphaTo;
	public AnimationCurve First_animationCurve;
	
	[Header("Loof use")]	
	public bool m_isLoof;
	public bool m_isLoofSmooth;
	public float m_fDuration;
	public float m_fAlphaFrom;
	public float m_fAlphaTo;
	public AnimationCurve Loof_animationCurve;
	void Awake()
	{
		if(BTN_TargetNULL && gameObject.GetComponent<UIButton>())
			gameObject.GetComponent<UIButton>().tweenTarget = null;
	}
	void OnEnable()
	{
		// Every colour write here uses white RGB with only the alpha chosen, so any tint set in
		// the inspector is overwritten.
		if(GetComponent<UISprite>()){
			m_sprite = GetComponent<UISprite>();
			m_sprite.color = new Color(1,1,1,m_fFirst_AlphaFrom);
		}
		if(GetComponent<UILabel>()){
			m_label = GetComponent<UILabel>();
			m_label.color = new Color(1,1,1,m_fFirst_AlphaFrom);
		}
		if(GetComponent<UIWidget>()){
			m_widget = GetComponent<UIWidget>();
			m_widget.color = new Color(1,1,1,m_fFirst_AlphaFrom);
		}
		AppTools.waitThenCallback(this, m_fFirst_StartDelay, delegate {
			Init();
		});
	}
	void OnDisable()
	{
		// Stops an unfinished fade on disable; the Unity bool check is false for both a null and a
		// destroyed tween.
		if(tween == true && tween.enabled == true){
			tween.enabled = false;
		}
	}

	public TweenAlpha InversTweening(float _startDelay ,EventDelegate _endCallFucn)
	{
		AppTools.waitThenCallback(this, _startDelay, delegate {
			// The third argument is the target alpha, so this fades from the current alpha back to
			// the first-phase start alpha. Assigning a fresh onFinished list replaces that tween's
			// finish handlers, including Init's loop handler.
			tween = TweenAlpha.Begin (gameObject, m_fFirst_Duration, m_fFirst_AlphaFrom, 0);
			tween.animationCurve = First_animationCurve;
			tween.style = UITweener.Style.Once;
			List<EventDelegate> oneceFinishSet = new List<EventDelegate>();
			oneceFinishSet.Add(_endCallFucn);
			tween.onFinished = oneceFinishSet;
		});
		return tween;
	}

	public TweenAlpha forciblyAlphaTween(float _startDelay, float _duration, float _startAlpha, float _endAlpha, UITweener.Style _style ,EventDelegate _endCallFucn)
	{
		AppTools.waitThenCallback(this, _startDelay, delegate {
			if(GetComponent<UISprite>()){
				m_sprite = GetComponent<UISprite>();
				m_sprite.color = new Color(1,1,1,_startAlpha);
			}
			if(GetComponent<UILabel>()){
				m_label = GetComponent<UILabel>();
				m_label.color = new Color(1,1,1,_startAlpha);
			}
			if(GetComponent<UIWidget>()){
				m_widget = GetComponent<UIWidget>();
				m_widget.color = new Color(1,1,1,_startAlpha);
			}
			// Unlike InversTweening, this first snaps each present widget to _startAlpha so the
			// fade starts from a known value. It still uses the first-phase curve.
			tween = TweenAlpha.Begin (gameObject, _duration, _endAlpha, 0);
			tween.animationCurve = First_animationCurve;
			tween.style = _style;
			List<EventDelegate> oneceFinishSet = new List<EventDelegate>();
			oneceFinishSet.Add(_endCallFucn);
			tween.onFinished = oneceFinishSet;
		});
		return tween;
	}

	public TweenAlpha Init () {
		tween = TweenAlpha.Begin (gameObject, m_fFirst_Duration, m_fFirst_AlphaTo, 0);
		tween.animationCurve = First_animationCurve;
		tween.style = UITweener.Style.Once;
		// m_isLoof is checked first, so if both flags are set only Loop runs. The handler resets
		// the alpha to m_fAlphaFrom before the repeating fade begins.
		if(m_isLoof){
			tween.SetOnFinished(() => {
				if(m_sprite != null)
					m_sprite.color = new Color(1,1,1,m_fAlphaFrom);
				if(m_label != null)
					m_label.color = new Color(1,1,1,m_fAlphaFrom);
				if(m_widget != null)
					m_widget.color = new Color(1,1,1,m_fAlphaFrom);
				tween = TweenAlpha.Begin (gameObject, m_fDuration, m_fAlphaTo, 0);
				tween.duration = m_fDuration;
				tween.animationCurve = Loof_animationCurve;
				tween.style = UITweener.Style.Loop;

			});
		} else if (m_isLoofSmooth){
			tween.SetOnFinished(() => {
				if(m_sprite != null)
					m_sprite.color = new Color(1,1,1,m_fAlphaFrom);
				if(m_label != null)
					m_label.color = new Color(1,1,1,m_fAlphaFrom);
				if(m_widget != null)
					m_widget.color = new Color(1,1,1,m_fAlphaFrom);
				tween = TweenAlpha.Begin (gameObject, m_fDuration, m_fAlphaTo, 0);
				tween.duration = m_fDuration;
				tween.animationCurve = Loof_animationCurve;
				tween.style = UITweener.Style.PingPong;

			});
		}
		return tween;
	}
}
