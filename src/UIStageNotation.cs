/*
 * Shows a "Stage_" banner at each stage and fades it out through the UIAlphaAni on the same
 * object, whose finish callback deactivates the banner.
 */
using UnityEngine;

public class UIStageNotation : MonoBehaviour
{
	public float stageTime;
	public UILabel stageNotation;
	private UIAlphaAni alphaAni;
	EventDelegate event_EndAlphaTween;
	void Awake()
	{
		alphaAni = GetComponent<UIAlphaAni>();

		event_EndAlphaTween = new EventDelegate(delegate { 
			gameObject.SetActive(false); 
		});

		gameObject.SetActive(false);
		
		gameFlow.stagePlay += () => { 
			stageNotation.text = "Stage_"+gameData.userData.curStage;
			gameObject.SetActive(true);
			alphaAni.InversTweening(alphaAni.m_fFirst_StartDelay + stageTime, event_EndAlphaTween);
		};
		uiReact.goToShop += () => { 
			// GTween is null until the first tween begins (a returning player's title tap goes
			// straight to the shop).
			if (alphaAni.GTween != null) alphaAni.GTween.enabled = false; 
			gameObject.SetActive(false);
		};
		gameFlow.nextStage += () => {
			if((gameGlobal.gameMod as B2_30Mod_Main).m_isIntroEnd)
			{
				// After the intro, the number adds the loop count times FinalStage: stage 3 with a
				// loop count of 2 and FinalStage 50 shows Stage_103.
				stageNotation.text = "Stage_" + (gameData.userData.curStage + (gameData.userData.curloofStageCount * gameConfig.stage.FinalStage));

				// If a fade is running, it is stopped, Init fades the banner in again, and it
				// fades out stageTime after that ends. Otherwise the banner is shown and its
				// fade-out is scheduled after the start delay plus stageTime.
				if(alphaAni.GTween != null && alphaAni.GTween.enabled == true){
					alphaAni.GTween.enabled = false;
					alphaAni.Init().SetOnFinished(() => {
						alphaAni.InversTweening(stageTime, event_EndAlphaTween);
					});
				} else {
					gameObject.SetActive(true);
					alphaAni.InversTweening(alphaAni.m_fFirst_StartDelay + stageTime, event_EndAlphaTween);
				}
		}
		};
	}
	void Start ()
	{
	
	}
}
