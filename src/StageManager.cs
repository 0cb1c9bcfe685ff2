/*
 * Keeps the stages keyed by stage number, links them into a ring and drives stage progress and the
 * scroll animations between them. NextStage advances curStage and wraps to 1 after FinalStage,
 * counting a loop. It then resizes the boss stage of the current block, shows the next stage and
 * hides the previous one, and updates reachStage and the chapter. CalulateCheckPoint picks the
 * start stage when going to the shop. GotoStageCheckPoint2 waits for block shaking to end, runs
 * the planet scroll and then fires the one-shot SetonComplete callbacks. Keys 1..Count must be
 * pushed before LinkStages and init, which index them directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageManager : MonoBehaviour
{
	public Dictionary<int, Stage> GDicStages { get { return m_DicStages; } }
	public bool GIsStageSwitch { get { return m_isStageSwitch; } }

	public LeanTweenType scaleUpStageAni;
	public LeanTweenType scaleDownStageAni;

	public AnimationCurve scrollingTimeCurve;
	public LeanTweenType scrollingMoveAni;
	public LeanTweenType scrollingScaleAni;

	[Header("heritage - PlanetScroll")]
	public LeanTweenType scrollPlanet_leantype;

	public float scrollingTime;
	[Range( 10f, 100000f )] public float timeScale;
	public float timeConstantMulti;
	[Range( 0f, 2f)]  public float intoPosScale;
	[Range( 0f, 10f)]  public float startPlanetScale;

	[Header("///////////////RealUse/////////////////")]
	[Header("PlanetScroll")]
	public float delayTime;
	public float finishTime;
	public float intervalSize;
	public int viewStageCount;
	[Range( 0f, 1f)] public float backGroundStopRate;
	public LeanTweenType scrollTweenType;
	[Header("StageChange")]
	public LeanTweenType nextStageTweenType;
	[Header("Credit")]
	public float startsSpeed;
	/// <summary>
	/// Non-null while the credit scroll runs; StartCreditDirect and StopCreditDirect use it as
	/// their running flag.
	/// </summary>
	public Coroutine m_CRTcreditScrolling;

	private float starsSpeedOri;
	private Dictionary<int, Stage> m_DicStages;
	private bool m_isStageSwitch;
	private int m_iTweenScaleId;
	private int m_iTweenMoveId;
	private Coroutine m_CRTscrolling;

	public Action<float> StageScaleUp;
	public System.Action<float> StageScaleDown;
	/// <summary>
	/// Collects callbacks from setonComplete; GotoStageCheckPoint2 invokes them once at its end and
	/// then clears the list, so each registration fires only once.
	/// </summary>
	Action SetonComplete;

	public void setonComplete(System.Action _onComplete )
	{
		SetonComplete += _onComplete;
	}


	void Awake()
	{
		gameGlobal.stageManager = this;
		m_DicStages = new Dictionary<int, Stage>();
		m_isStageSwitch = true;

		registerGameFlowDelegator();
        // Deactivating here keeps Start and Update from running until something activates the
        // manager, but the gameFlow subscriptions made just above are already live.
        gameObject.SetActive(false);
    }
    
    void Start() { }

	void registerGameFlowDelegator()
	{
        Debug.Log("StageManager.registerGameFlowDelegator");
		gameFlow.nextStage += NextStage;
		gameFlow.goToShop += CalulateCheckPoint;
	}

	public void PushStage(int _stageNum, Stage _stageValue)
	{
		// Dictionary.Add throws if the stage number is already present.
		m_DicStages.Add(_stageNum, _stageValue);
	}

    /// <summary>
    /// Each pass shows a random stage that is a multiple of 5 from 5 to 125, because the int Range
    /// excludes 26. The stage is set to scale 3 and placed off centre, then shrinks to zero while
    /// moving toward (0, minStagePosy). It is hidden once the shrink ends.
    /// </summary>
    IEnumerator ScrollingCredit()
    {
        float _time = 1f;
        while (true)
        {
            _time = UnityEngine.Random.Range(5f, 5.5f);
            int _viewStage = 5 * UnityEngine.Random.Range(1, 26);
            SetStageActive(_viewStage, true);
            Vector3 _vOriPos = new Vector3(0f, gameConfig.stage.minStagePosy, 0f);
            float _scale = 3f;

            Vector2 _onUnitCircle = UnityEngine.Random.onUnitSphere.normalized;
            m_DicStages[_viewStage].transform.localScale = new Vector3(_scale, _scale, _scale);
            // With _scale 3 the x position is maxStagePosx * 4 * x and the y position is
            // maxStagePosy * 2 * |y|, so the planet always starts at or above the centre line.
            m_DicStages[_viewStage].transform.position = new Vector3(gameConfig.stage.maxStagePosx * (_scale - 1) * _onUnitCircle.x * 2f, gameConfig.stage.maxStagePosy * (_scale - 1) * Mathf.Abs(_onUnitCircle.y), 1);
            Vector3 _insideUnitSphere = UnityEngine.Random.onUnitSphere * 2f;

            // A copy is taken for the completion lambda so it hides this pass's stage.
            int _iSetdisEnableStage = _viewStage;
            LeanTween.scale(m_DicStages[_viewStage].gameObject, Vector3.zero, _time).setEase(scrollPlanet_leantype).setOnComplete(()=>{
                SetStageActive(_iSetdisEnableStage, false);
            });
            // All four branches end at the same offset size, at most 0.4 since
            // |_insideUnitSphere.x| is at most 2. Only the sign changes: it follows the sign of
            // _onUnitCircle.x, so the planet ends slightly to the side it started from.
            if (_onUnitCircle.x >= 0f && _onUnitCircle.y >= 0f)
            {
                Vector3 _vAddPos = new Vector3(Mathf.Abs(_insideUnitSphere.x * 0.2f), 0f, 0f);
                LeanTween.move(m_DicStages[_viewStage].gameObject, _vOriPos + _vAddPos, _time).setEase(scrollPlanet_leantype);
            }
            else if (_onUnitCircle.x >= 0f && _onUnitCircle.y <= 0f)
            {
                Vector3 _vAddPos = new Vector3(Mathf.Abs(_insideUnitSphere.x * 0.2f), 0f, 0f);
                LeanTween.move(m_DicStages[_viewStage].gameObject, _vOriPos + _vAddPos, _time).setEase(scrollPlanet_leantype);
            }
            else if (_onUnitCircle.x <= 0f && _onUnitCircle.y >= 0f)
            {
                Vector3 _vAddPos = new Vector3( (-1f)*Mathf.Abs(_insideUnitSphere.x * 0.2f), 0f, 0f);
                LeanTween.move(m_DicStages[_viewStage].gameObject, _vOriPos + _vAddPos, _time).setEase(scrollPlanet_leantype);
            }
            else if (_onUnitCircle.x <= 0f && _onUnitCircle.y <= 0f)
            {
                Vector3 _vAddPos = new Vector3( (-1f)*Mathf.Abs(_insideUnitSphere.x * 0.2f), 0f, 0f);
                LeanTween.move(m_DicStages[_viewStage].gameObject, _vOriPos + _vAddPos, _time).setEase(scrollPlanet_leantype);
            }

            _viewStage -= gameConfig.stage.StageBossUnit;

            // A new planet appears every 2 to 2.5 seconds while each one lives 5 to 5.5 seconds,
            // so two or three overlap at a time.
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 2.5f));
        }
        
    }
    /// <summary>
    /// Saves the current star speed before overriding it, so StopCreditDirect can restore it. The
    /// null checks keep a second call from saving the credit speed or starting a second scroll coroutine.
    /// </summary>
    public StageManager StartCreditDirect()
    {
        if (m_CRTcreditScrolling == null)
            starsSpeedOri = gameGlobal.backGround.maxSpeedOfStars;
        gameGlobal.backGround.maxSpeedOfStars = startsSpeed;
        gameGlobal.backGround.doInfinityScrollDown();
        if (m_CRTcreditScrolling == null)
        {
            m_CRTcreditScrolling = StartCoroutine(ScrollingCredit());
        }
        return this;
    }
    public StageManager StopCreditDirect()
    {
        // This restores the speed that StartCreditDirect saved. The null check below lets the
        // method run when no credit scroll is active.
        gameGlobal.backGround.maxSpeedOfStars = starsSpeedOri;
        gameGlobal.backGround.scrollingStop();
        if (m_CRTcreditScrolling != null)
        {
            StopCoroutine(m_CRTcreditScrolling);
            m_CRTcreditScrolling = null;
        }
        return this;
    }


    /// <summary>
    /// Shows the ChapterUnit stages from the current one on. Each later stage starts intervalSize
    /// times larger and tweens up by the same factor, intervalSize^(viewStageCount-1). Example: with
    /// intervalSize 2 and viewStageCount 3, the first stage goes from 1/4 to 1, the next from 1/2
    /// to 2. It clears m_CRTscrolling when done, which is the signal GotoStageCheckPoint2 waits
    /// for.
    /// </summary>
    IEnumerator ScrollingPlanetRealLast()
	{
		float _restTime = 0f;
		float _fToSize = Mathf.Pow( intervalSize, viewStageCount - 1 );
        float _fSize = 1f / _fToSize;

        // Stages missing from the table are skipped, but the start size still advances so the
        // spacing stays regular.
        for ( int i = gameData.userData.curStage; i <  gameData.userData.curStage + gameConfig.stage.ChapterUnit; ++i )
		{
			if ( gameGlobal.stageManager.SetStageActive( i, true ) )
			{
                // The loop variable is copied so the delayed callback scales this stage and not
                // the one i points to when the callback runs.
                int _stage = i;
				float _reachSize = _fToSize;
				gameGlobal.stageManager.GDicStages[i].transform.localScale = Vector3.one * _fSize;
				AppTools.waitThenCallback( this, delayTime, ()=> {


					// The target is whatever localScale the stage has when the delay ends,
					// multiplied by the fixed factor _reachSize.
					LeanTween.scale( m_DicStages[_stage].gameObject,  m_DicStages[_stage].transform.localScale * _reachSize, finishTime).setEase(scrollTweenType);

				}

				);
			}
			_fSize *= intervalSize;
			_restTime+= Time.deltaTime;
		}
		// This waits out the delay plus the tween length so that clearing m_CRTscrolling marks the
		// end of the scaling.
		yield return new WaitForSeconds( delayTime+finishTime);

		m_CRTscrolling = null;
	}

	public StageManager GotoStageCheckPoint2()
	{
		// The flow polls until the current blocks stop shaking, then starts the background scroll
		// and the planet coroutine together. A second poll waits for the coroutine to clear
		// m_CRTscrolling. Both background timers start at the same moment: with finishTime 2 and
		// backGroundStopRate 0.5, scrollingStop fires 1 second after the start, whatever delayTime
		// is.
		AppTools.conditionSatisfactionThenCallback( this, ()=> { 
		if ( gameGlobal.blockManager.CheckCurBlockShakingEnd() )
		{
			return true;
		}
		return false;
		}, 
		()=> {


			AppTools.waitThenCallback( this, delayTime, gameGlobal.backGround.doInfinityScrollUp );
			AppTools.waitThenCallback( this, finishTime * backGroundStopRate, gameGlobal.backGround.scrollingStop );
			m_CRTscrolling = StartCoroutine( ScrollingPlanetRealLast() );
			AppTools.conditionSatisfactionThenCallback( this, ()=> { 
				if ( m_CRTscrolling == null )
				{
					return true;
				}
				return false;
			},
			() => {
				// This cancels every LeanTween tween, not only the scroll tweens, and then forces
				// the final scale. It needs curStage+1 to be a key in m_DicStages.
				LeanTween.cancelAll(true);
				// Asure scaling result 
				m_DicStages[gameData.userData.curStage+1].transform.localScale = Vector3.one * gameConfig.stage.StageScaleUpRate;

				if ( SetonComplete != null )
				{
					SetonComplete();
					SetonComplete = null;
				}

			} );
		});


		return this;
	}

	public bool SetStageActive(int _iStage, bool _isAct)
	{
		// Missing stages return false and change nothing. Activating also calls
		// setActive_BlockOrPlanet(true); deactivating only switches the GameObject off.
		if (m_DicStages.ContainsKey(_iStage))
		{
			m_DicStages[_iStage].gameObject.SetActive(_isAct);
			if ( _isAct )
				m_DicStages[_iStage].setActive_BlockOrPlanet(_isAct);
			return true;
		}
		else
			return false;
	}

	public void NextStage()
	{
		// At FinalStage the run wraps to stage 1. It counts a completed loop, raises BestLoofCount
		// if needed, and resets the block info.
		if ( gameData.userData.curStage == gameConfig.stage.FinalStage)
		{
			gameData.userData.curloofStageCount++;
			if ( gameData.userData.curloofStageCount > gameData.userData.BestLoofCount )
			{
				gameData.userData.BestLoofCount  = gameData.userData.curloofStageCount;
			}

			gameData.userData.curStage = 1;

			gameFlow.nextLoof();
			gameGlobal.blockManager.ResetBlockInfo();
		}
		else
		{
			gameData.userData.curStage++;
		}
		// This rounds up to the last stage of the current block. With StageBossUnit 5, curStage 7
		// gives (6/5+1)*5 = 10, and curStage 10 gives 10, so the current stage is itself the boss
		// and is not scaled down.
		int _iBossStage = ( ( gameData.userData.curStage - 1 ) / gameConfig.stage.StageBossUnit + 1 ) * gameConfig.stage.StageBossUnit;
		SetStageActive( _iBossStage, true );
		ResizeStageBossByCurrentStage( _iBossStage, gameConfig.stage.StageSwitchTime, true );
		// nextStage and preStage come from LinkStages, so the ring must be built before the first
		// NextStage.
		SetStageActive( m_DicStages[gameData.userData.curStage].nextStage.m_iStageNum, true );
		m_DicStages[ gameData.userData.curStage ].nextStage.transform.localScale = Vector3.one * gameConfig.stage.StageScaleUpRate;
        if (_iBossStage != gameData.userData.curStage)
        {
            m_DicStages[gameData.userData.curStage].StageScaleDown(gameConfig.stage.StageSwitchTime);
        }
        SetStageActive( m_DicStages[gameData.userData.curStage].preStage.m_iStageNum, false );

		RenewalReachStageNum();
		if ( RenewalChapterCheck() )
		{
			if ( gameFlow.chapterChanged != null )
				gameFlow.chapterChanged( gameData.userData.curChapter );
		}
	}


	public void init()
	{
		// This assumes keys 1..Count. It resets every stage's scale and position and hides it; the
		// loop count is zeroed but curStage is left unchanged.
		for (int i = 1; i < m_DicStages.Count + 1; i++)
		{
			m_DicStages[ i ].transform.localScale = Vector3.one;
			m_DicStages[ i ].transform.position = gameConfig.stage.stagePos;
			SetStageActive(i, false);
		}

		gameData.userData.curloofStageCount = 0;
	}

	public void FadeInStage( int _iStage, float _fTime )
	{
		// A zero-length alpha tween sets the stage transparent at once. Its completion activates
		// the stage at gameData curStage before the fade to 1 over _fTime runs.
		LeanTween.alpha( m_DicStages[ _iStage ].gameObject, 0f, 0f ).setOnComplete(()=>{
            SetStageActive(gameData.userData.curStage, true);
		});

		LeanTween.alpha( m_DicStages[ _iStage ].gameObject, 1f, _fTime );
	}

	void ResizeStageBossByCurrentStage(int _iStage, float _fTime, bool _isTween)
	{
		// Earlier tweens are cancelled so two scale tweens never fight; an id of 0 means no tween
		// is tracked.
		if (m_iTweenScaleId != 0)
			LeanTween.cancel(m_iTweenScaleId);
		if (m_iTweenMoveId != 0)
			LeanTween.cancel(m_iTweenMoveId);

		// This gives the position within the boss block, from 1 to StageBossUnit. Position 1 is
		// set instantly. With StageScaleUpRate 1 and unit 5, curStage 6 gives scale 2 and curStage
		// 7 gives scale 1.
		float _fScale = (((gameData.userData.curStage - 1) % gameConfig.stage.StageBossUnit) + 1);
		if (_fScale == 1)
			_isTween = false;

		_fScale = gameConfig.stage.StageScaleUpRate / _fScale * 2f;
		if (_isTween)
		{
			m_iTweenScaleId = LeanTween.scale(m_DicStages[_iStage].gameObject, Vector3.one * _fScale, _fTime).setEase( scaleDownStageAni ).setOnComplete(() => { m_iTweenScaleId = 0; } ).id;
		}
		else
		{
			m_DicStages[_iStage].transform.localScale = Vector3.one * _fScale;
		}
	}

	void RenewalReachStageNum()
	{
		// Progress counts past loops: with FinalStage 100, one loop and curStage 5 it is 105. Item
		// unlocks are checked only when this sets a new maximum.
		if (gameData.userData.curStage + gameData.userData.curloofStageCount * gameConfig.stage.FinalStage> gameData.userData.reachStage)
		{
			gameData.userData.reachStage = gameData.userData.curStage + gameData.userData.curloofStageCount * gameConfig.stage.FinalStage;
			Item.CheckUnLockItem();
		}
	}

	public bool RenewalChapterCheck()
	{
		// With ChapterUnit 25 and ChapterCount 4, curStage 60 gives 59/25 = 2, 2 % 4 = 2, so
		// chapter 3. Chapters wrap after ChapterCount. The method returns true only when the
		// chapter changes.
		int _iChapter = ( ( gameData.userData.curStage - 1 ) / gameConfig.stage.ChapterUnit % gameConfig.stage.ChapterCount ) + 1;
		if ( gameData.userData.curChapter != _iChapter )
		{
			gameData.userData.curChapter = _iChapter;
			return true;
		}

		return false;
	}

	void Update()
	{
		// GIsStageSwitch is true only in a frame where no stage reports m_isScaling.
		m_isStageSwitch = true;
		foreach (KeyValuePair<int, Stage> item in m_DicStages)
		{
			if (item.Value.m_isScaling)
			{
				m_isStageSwitch = false;
				break;
			}
		}
	}

	public void LinkStages()
	{
		// This builds a ring in which stage 1's previous stage is the last one and the last
		// stage's next is 1. The first branch looks up key 2, so at least two stages are needed.
		for (int i = 1; i <= m_DicStages.Count; i++)
		{
			if (i == 1)
			{
				m_DicStages[i].nextStage = m_DicStages[( i + 1 )];
				m_DicStages[i].preStage = m_DicStages[m_DicStages.Count];
			}
			else if (i == m_DicStages.Count)
			{
				m_DicStages[i].nextStage = m_DicStages[1];
				m_DicStages[i].preStage = m_DicStages[( i - 1)];
			}
			else
			{
				m_DicStages[i].nextStage = m_DicStages[( i + 1)];
				m_DicStages[i].preStage = m_DicStages[( i - 1)];
			}
		}
	}

	public void CalulateCheckPoint()
	{
		// A debug option can force the start stage. Otherwise the checkpoint is derived from
		// reachStage: with CheckPointUnit 25, reachStage 60 and no loops it gives 2*25 + 1 = 51.
		if ( gameConfig.opt.isStartStageSet )
		{
			gameData.userData.curStage = gameConfig.ugui_Debug.stageValue;
		}
		else
		{
			gameData.userData.curStage = ( gameData.userData.reachStage / gameConfig.stage.CheckPointUnit )*25 + 1 + (gameData.userData.BestLoofCount * gameConfig.stage.FinalStage);

			// Once any loop has been completed, or the result reaches FinalStage, the start is
			// pinned to the last checkpoint block: with FinalStage 125 and CheckPointUnit 25 that
			// is 101. The chapter is updated without raising chapterChanged.
			if ( gameData.userData.curStage >= gameConfig.stage.FinalStage || (gameData.userData.BestLoofCount * gameConfig.stage.FinalStage) > 0)
			{
				gameData.userData.curStage = (gameConfig.stage.FinalStage - gameConfig.stage.CheckPointUnit)+1;
			}
			RenewalChapterCheck();
		}
	}
}
