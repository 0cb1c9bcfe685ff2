/*
 * Shows a "-N" label, N being m_fMinusTime, each time gameFlow.deadAndMainballShoot fires, fading
 * it out and replaying its position tween. Awake builds one hide callback, End_tweening, which
 * hides the label at startup, on going to the shop and when each fade ends.
 */
using UnityEngine;

public class SecMinus : MonoBehaviour
{
	public float m_fMinusTime;
	public UILabel m_Label;
	UIAlphaAni m_LabelAlpha;
	EventDelegate End_tweening;
	TweenPosition LabelTween;
	System.Action hideOnShop;
	// Use this for initialization
	void Awake () {

		m_Label.text = "-"+m_fMinusTime.ToString();
		m_LabelAlpha = m_Label.gameObject.GetComponent<UIAlphaAni>();
		End_tweening = new EventDelegate( new EventDelegate.Callback( ()=> { m_Label.gameObject.SetActive(false); } ) );
		LabelTween = m_Label.gameObject.GetComponent<TweenPosition>();
		End_tweening.Execute();
	}

	void Start () {
		OrderlyDelegate.AddOrderDelegate( ref gameFlow.deadAndMainballShoot, notifyMinusSec, 5 );
		// The lambda is kept in hideOnShop so OnDestroy can unsubscribe the same delegate
		// instance; the same priority 5 is passed to RemoveOrderDelegate for the same reason.
		uiReact.goToShop += hideOnShop = ()=>{ End_tweening.Execute(); };
	}

	void OnDestroy () {
		OrderlyDelegate.RemoveOrderDelegate( ref gameFlow.deadAndMainballShoot, notifyMinusSec, 5 );
		uiReact.goToShop -= hideOnShop;
	}
	
	void notifyMinusSec() {
		// An active label means a fade is still running, so the else branch calls Init before
		// restarting the fade and replaying the slide.
		if ( m_Label.gameObject.activeSelf == false )
		{
			m_Label.gameObject.SetActive(true);
			m_LabelAlpha.forciblyAlphaTween(gameConfig.timeDur.shortTime,gameConfig.timeDur.veryShortTime, 1f, 0f, UITweener.Style.Once, End_tweening );
			LabelTween.enabled = true;
			LabelTween.ResetToBeginning();
		}
		else
		{
			m_LabelAlpha.Init();
			m_LabelAlpha.forciblyAlphaTween(gameConfig.timeDur.shortTime,gameConfig.timeDur.veryShortTime, 1f, 0f, UITweener.Style.Once, End_tweening );
			LabelTween.enabled = true;
			LabelTween.ResetToBeginning();

		}
	}
}
