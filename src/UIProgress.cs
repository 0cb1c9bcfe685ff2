/*
 * Draws a chapter progress bar whose fill width, and an effect that follows it, tween forward as
 * stages advance, with section markers placed along the bar. Start records the bar's full designed
 * width, empties it, and places the first two markers at the bar's start x and its mirror. On each
 * nextStage the handler resets the bar, adds a section or adds a step. nextLoof and goToShop reset
 * everything. The start and end x values are locals captured by all three handlers.
 */
using UnityEngine;

public class UIProgress : MonoBehaviour
{
	public GameObject m_reachBar;
	public GameObject m_reachEffect;
	public GameObject[] m_section;

	TweenWidth tweenWidth;
	TweenPosition tweenPos;

	private UISprite m_reachBarWidget;
	private float m_fTotalWidth;

	void Start()
	{
		m_reachBarWidget = m_reachBar.GetComponent<UISprite>();
		// The bar's designed width is the full length that every step is measured against.
		m_fTotalWidth = m_reachBarWidget.width;
		
		m_reachBarWidget.width = 0;

		float _iFirstPosX = m_reachBar.transform.localPosition.x;
		float _iLastPosX = -1 * m_reachBar.transform.localPosition.x;

		m_section[0].SetActive(true);
		m_section[0].transform.localPosition = new Vector3(_iFirstPosX, 0, 0);
		
		m_section[1].SetActive(true);
		m_section[1].transform.localPosition = new Vector3(_iLastPosX, 0, 0);

		gameFlow.nextStage += () => {
		
			// Maps the stage into the range 1 to ChapterUnit. With ChapterUnit 20, stage 40 gives
			// 0 and becomes 20, and stage 21 gives 1, the chapter's first stage.
			int _iMode = gameData.userData.curStage%gameConfig.stage.ChapterUnit;
			if(_iMode == 0)
				_iMode = gameConfig.stage.ChapterUnit;

		//첫프로그레스바
		if((_iMode-1)%gameConfig.stage.ChapterUnit == 0){

			//프로그레스 초기화
			_iFirstPosX = m_reachBar.transform.localPosition.x;
			_iLastPosX = -1 * m_reachBar.transform.localPosition.x;
			m_reachBarWidget.width = 0;
			for(int i=2; i<m_section.Length; i++){
				m_section[i].SetActive(false);
			}
			m_section[0].SetActive(true);
			m_section[0].transform.localPosition = new Vector3(_iFirstPosX, 0, 0);
			
			m_section[1].SetActive(true);
			m_section[1].transform.localPosition = new Vector3(_iLastPosX, 0, 0);

		//보스스테이지에서 잠시 대기
		} else if((_iMode-1)%gameConfig.stage.StageBossUnit == 0){
			// Integer arithmetic that divides before it multiplies. With StageBossUnit 5 and
			// _iMode 6, a 400-wide bar targets 400/2*1 = 200; marker 2 then appears at the end and
			// the markers respread at equal spacing.
			int _temp = (int)m_fTotalWidth / ((_iMode)/gameConfig.stage.StageBossUnit +1) * (_iMode/gameConfig.stage.StageBossUnit);
			tweenWidth = TweenWidth.Begin (m_reachBarWidget, gameConfig.stage.StageSwitchTime, _temp);
			tweenPos = TweenPosition.Begin (m_reachEffect, gameConfig.stage.StageSwitchTime, new Vector3(_temp + _iFirstPosX, 0, 0));

			m_section[((_iMode-1)/gameConfig.stage.StageBossUnit)+1].SetActive(true);
			m_section[((_iMode-1)/gameConfig.stage.StageBossUnit)+1].transform.localPosition = new Vector3(_iLastPosX, 0, 0);
			float _fWidth = m_fTotalWidth/((_iMode-1)/5 + 1);
			for(int i=0;i<=((_iMode-1)/gameConfig.stage.StageBossUnit)+1;i++) //라스트바가 width 최대값이어야 함으로 +1
				TweenPosition.Begin (m_section[i], gameConfig.stage.StageSwitchTime, new Vector3(_iFirstPosX + (_fWidth*i), 0, 0));

		} else {

			//카운트+섹션전환
			int _iRatio = (((_iMode-1)/gameConfig.stage.StageBossUnit)+1)*4;
			// Snaps any unfinished step to its target first, so the new step adds onto the full
			// previous width.
			if(tweenWidth != null && tweenWidth.enabled == true){
				m_reachBarWidget.width = (int)tweenWidth.to;
				tweenWidth.enabled = false;
			}
			if(tweenPos != null && tweenPos.enabled == true){
				// The target is a local position, as the tween moves it.
				m_reachEffect.transform.localPosition = tweenPos.to;
				tweenPos.enabled = false;
			}
			// With _iMode 7 and StageBossUnit 5, _iRatio is (1+1)*4 = 8, so each stage adds an
			// eighth of the total width.
			tweenWidth = TweenWidth.Begin (m_reachBarWidget, gameConfig.stage.StageSwitchTime, m_reachBarWidget.width + (int)m_fTotalWidth/_iRatio);
			tweenPos = TweenPosition.Begin (m_reachEffect, gameConfig.stage.StageSwitchTime, new Vector3(m_reachBarWidget.width + (int)((float)m_fTotalWidth/_iRatio) + _iFirstPosX, 0, 0));

		}

		};


		//루프스테이지 시작시 초기화
		gameFlow.nextLoof += () => {
			m_reachBarWidget.width = 0;
			for(int i=0; i<m_section.Length; i++){
				m_section[i].SetActive(false);
			}
			m_section[0].SetActive(true);
			m_section[0].transform.localPosition = new Vector3(_iFirstPosX, 0, 0);
			
			m_section[1].SetActive(true);
			m_section[1].transform.localPosition = new Vector3(_iLastPosX, 0, 0);

			m_reachEffect.transform.localPosition = new Vector3(_iFirstPosX, 0, 0);
		
		};


		//죽었을때 이펙트좌표 초기화
		gameFlow.goToShop += () => {
			m_reachBarWidget.width = 0;
			for(int i=0; i<m_section.Length; i++){
				m_section[i].SetActive(false);
			}
			m_section[0].SetActive(true);
			m_section[0].transform.localPosition = new Vector3(_iFirstPosX, 0, 0);
			
			m_section[1].SetActive(true);
			m_section[1].transform.localPosition = new Vector3(_iLastPosX, 0, 0);

			m_reachEffect.transform.localPosition = new Vector3(_iFirstPosX, 0, 0);
		
		};

	}
}
