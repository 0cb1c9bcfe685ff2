/*
 * Runs visual effects: a camera shake and the countdown of the last five seconds of a stage. Start
 * registers this component as gameGlobal.effectManager. It also hooks gameFlow events to play or
 * stop the web-fire sprite, start or stop the warning coroutine, and fire white flashes.
 * CRT_ShakeCam and CRT_5SecWarning hold the running coroutines and go back to null when they
 * finish, which is how later requests know one is active.
 */
using UnityEngine;
using System.Collections;
using System;
using Random = UnityEngine.Random;

public class EffectControll : MonoBehaviour
{
	[Header("ShakeCam")]
	public AnimationCurve shakeAni;

	public float standardPerShakeTime;

	public Coroutine CRT_ShakeCam = null;
    public Coroutine CRT_5SecWarning = null;

    void Start()
	{
		gameGlobal.effectManager = this;
		CRT_ShakeCam = null;

        gameFlow.laste5Sec += (() => { CRT_5SecWarning = StartCoroutine(CRT_Start5secWarning());
		                               gameGlobal.gameRes.EffectParent.transform.GetChild((int)Ef_ParticlePool.EFFECT_TYPE5.Web_fire).GetComponent<Ef_Sprite>().Play(true, 60); });
		OrderlyDelegate.AddOrderDelegate(ref gameFlow.deadAndMainballShoot, (() => { gameGlobal.gameRes.EffectParent.transform.GetChild((int)Ef_ParticlePool.EFFECT_TYPE5.Web_fire).GetComponent<Ef_Sprite>().Play(false, 30); }), 5);

        gameFlow.goToShop += (() => { for (int i = 0; i < (int)Ef_ParticlePool.EFFECT_TYPE5.END; i++) gameGlobal.gameRes.EffectParent.transform.GetChild(i).GetComponent<Ef_Sprite>().Stop(); });
        gameFlow.restartGame += (() => { uiReact.flashWhiteNow(gameConfig.timeDur.basic); });
        gameFlow.goToShop += (() => { uiReact.flashWhiteNow(gameConfig.timeDur.basic); if(CRT_5SecWarning != null) StopCoroutine(CRT_5SecWarning); });
        gameFlow.goToCredit += (() => { uiReact.flashWhiteNow(gameConfig.timeDur.basic); });
	}

	public void ShakeCam(float _fIntensity, float _fLimitTime, float _fSpeed)
	{
		// A shake requested while one is running is dropped, not queued.
		if (CRT_ShakeCam == null)
			CRT_ShakeCam = StartCoroutine(CRT_StartCamShake(_fIntensity, _fLimitTime, _fSpeed));
	}

	IEnumerator CRT_Start5secWarning()
	{
		// The ticks are aligned to whole seconds. Example: with m_fTime 4.3, _startNum is 5 and
		// the wait is 0.3 s; _startNum then becomes 4, and the loop announces 4, 3, 2 and 1.
		int _startNum = (int)Mathf.Ceil((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).timer.m_fTime);
		float _restTime = (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).timer.m_fTime - (_startNum - 1);
		yield return new WaitForSeconds(_restTime);
		_startNum--;

		for (int i = 5 - _startNum; i < 5; i++)
		{
			// Counting stops if the stage ends partway through the countdown.
			if ((gameGlobal.gameMod as B2_30Mod_Main).m_isPlaying == false)
				break;

			GameSound.inst.FiveSecWarning();
			uiReact.notify5SecWarning(5 - i);
			yield return new WaitForSeconds(1);
		}
        CRT_5SecWarning = null;
	}
	IEnumerator CRT_StartCamShake(float _fIntensity, float _fLimitTime, float _fSpeed)
	{
		Vector3 _vOriPos = gameGlobal.gameRes.mainCam.transform.position;
		int m_iTweenMoveId = 0;

		float _fTime = 0.0f;
		while (_fTime <= _fLimitTime)
		{
			_fTime += Time.deltaTime;

			if (m_iTweenMoveId == 0)
			{
				m_iTweenMoveId = LeanTween.move(gameGlobal.gameRes.mainCam.gameObject, _vOriPos + Random.insideUnitSphere * _fIntensity, standardPerShakeTime / _fSpeed).setOnComplete(() => { m_iTweenMoveId = 0; }).id;
			}

			// When the next shake step would run past the limit, the current tween is cancelled
			// and the camera moves back to its start position over the remaining time. Only this
			// final tween sets CRT_ShakeCam back to null.
			if (_fLimitTime - (_fTime + standardPerShakeTime / _fSpeed) < 0.0f)
			{
				if (m_iTweenMoveId != 0)
					LeanTween.cancel(m_iTweenMoveId);

				LeanTween.move(gameGlobal.gameRes.mainCam.gameObject, _vOriPos, _fLimitTime - _fTime).setOnComplete(() => { CRT_ShakeCam = null; });
				break;
			}

			yield return null;
		}
	}
}
