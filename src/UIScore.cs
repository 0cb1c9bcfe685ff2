/*
 * Shows the score label. renewalScore copies the coin count into it in B2_30Mode and leaves other
 * modes alone, and going to the shop resets the shown value to 0.
 */
using UnityEngine;
using System.Collections;

public class UIScore : MonoBehaviour
{
	public UILabel m_Label_ScoreValue;

	ulong value;
	ulong goalValue;
	Coroutine CRTScore;
	void Awake()
	{	
		//게임종료시 기록 초기화.
		uiReact.goToShop += () => { 
			StopCoroutine(CRT_RiseScore());
			CRTScore = null;
			value = 0;
			m_Label_ScoreValue.text = value.ToString();
		};
		uiReact.renewalScore += renewalScore;	
	}
	IEnumerator CRT_RiseScore()
	{
		// Counts up by one every 0.05 s, so a rise of 20 takes about a second.
		while(value < goalValue)
		{
			value += 1;
			m_Label_ScoreValue.text = value.ToString();
			yield return new WaitForSeconds(0.05f);
		}
		m_Label_ScoreValue.text = value.ToString();
		CRTScore = null;
	}

	public void renewalScore()
	{
		switch (gameGlobal.gameMod.mode)
		{
		case GameModeBase.gameMod.B2_30Mode:
			m_Label_ScoreValue.text = gameData.coinDt.getCoin.ToString();
			break;
		default:
			break;
		}
		
	}
}
