/*
 * Counts down the 30-mode time limit on the label once per frame. It fires laste5Sec once at five
 * seconds left and onPlayerDead at zero.
 */
using UnityEngine;
using System.Collections;

public class UITimer : MonoBehaviour
{
	public UILabel m_Label_TimeValue;

	public float m_fTime;

	//TimeValue
	public void Init()
	{
		switch (gameGlobal.gameMod.mode)
		{
		case GameModeBase.gameMod.B2_30Mode:
			m_fTime = gameConfig.rules_30Mod.timeLimit;
			m_Label_TimeValue.text = string.Format("{0:D2}", (int)m_fTime);
			break;
		default:
			break;
		}
	}
	public void PenaltyTime()
	{
		// The running coroutine picks this up next frame, so a penalty can push the time across
		// the 5 or 0 thresholds.
		m_fTime -= gameConfig.rules_30Mod.penaltyTime;
	}
	public void StartTimer()
	{
		StartCoroutine(CRT_StartTimer());
	}
	IEnumerator CRT_StartTimer()
	{
		bool _isActive5Sec = false;
		while(true)
		{
			m_fTime -= Time.deltaTime;
			// laste5Sec is raised only once per run; after that the label shows one decimal, so
			// 4.26 shows as "4.3".
			if(m_fTime <= 5.0f && _isActive5Sec == false )
			{
				gameFlow.laste5Sec.Invoke();
				_isActive5Sec = true;
				
			}
			if(m_fTime <= 0)
			{
				m_fTime = 0;
				m_Label_TimeValue.text = m_fTime.ToString();
				
				gameFlow.onPlayerDead.Invoke();
				
				break;
			}
			if(_isActive5Sec)
			{
				m_Label_TimeValue.text = string.Format("{0:F1}", m_fTime);
			}
			else
			{
				// This is true for values under 10 here, so 7.3 shows "7" while 12.8 shows "12".
				if(m_fTime%10 == m_fTime)
				{
					m_Label_TimeValue.text = string.Format("{0:D1}", (int)m_fTime);
				}
				else
				{
					m_Label_TimeValue.text = string.Format("{0:D2}", (int)m_fTime);
				}
			}
			yield return null;
		}
	}
}
