/*
 * Describes one stage object. On Awake it reads its stage number from its own name and registers
 * with the stage manager. It then moves to the configured stage position and finds and places its
 * planet or block children. While enabled it listens to the manager's scale-up and scale-down
 * events and tweens its own scale.
 */
using UnityEngine;

//=================================================================================================================
//
//  Stage.cs
//
//  @description
//      스테이지별 정보를 가진 클래스입니다.
//
//=================================================================================================================

public class Stage : MonoBehaviour
{
    public bool m_isScaling;
    public int m_iStageNum;
    public Stage nextStage;
    public Stage preStage;

    [HideInInspector]
    public GameObject blockOrPlanetObject;


    #region Public & Private Method

    void Awake()
    {
        m_isScaling = false;

        // Keeps the text after the first underscore, so "Stage_12" gives 12. With no underscore
        // the whole name is parsed, and int.Parse throws if that text is not a number.
        string _sName = gameObject.name.Substring(gameObject.name.IndexOf("_") + 1);
        m_iStageNum = int.Parse(_sName.ToString());

        if (gameGlobal.stageManager != null)
        {
            gameGlobal.stageManager.PushStage(m_iStageNum, this);
        }

        transform.position = gameConfig.stage.stagePos;

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform obj = transform.GetChild(i);

            // The planet child must carry the same number, e.g. "planet_12". If both a planet and
            // "Blocks" exist, whichever comes later in child order is stored.
            if (obj.name == string.Format("planet_{0}", m_iStageNum))
            {
                obj.transform.localPosition = gameConfig.stage.planetPos;
                blockOrPlanetObject = obj.gameObject;
            }
            else if (obj.name == "Blocks")
            {
                blockOrPlanetObject = obj.gameObject;
            }
            else if (obj.name == "Block")
            {
                // A child named "Block" is only repositioned. It is never stored as
                // blockOrPlanetObject.
                obj.transform.localPosition = gameConfig.stage.blockPos;
            }
        }
    }

    void OnEnable()
    {
        registerGameFlowDelegator(true);
    }

    void OnDisable()
    {
        registerGameFlowDelegator(false);
    }

    void registerGameFlowDelegator(bool _isEnable)
    {
        if (_isEnable)
        {
            // Without a stage manager the stage subscribes to nothing and never scales.
            if (gameGlobal.stageManager != null)
            {
                gameGlobal.stageManager.StageScaleUp += StageScaleUp;
                gameGlobal.stageManager.StageScaleDown += StageScaleDown;
            }
        }
        else
        {
            if (gameGlobal.stageManager != null)
            {
                gameGlobal.stageManager.StageScaleUp -= StageScaleUp;
                gameGlobal.stageManager.StageScaleDown -= StageScaleDown;
            }
        }
    }

    void Start()
    {

    }

    public void StageScaleUp(float _fTime)
    {

        // Calls that arrive while a tween is running are dropped, not queued.
        if (!m_isScaling)
        {
            m_isScaling = true;

            // The rate multiplies the current scale, so repeats compound. A rate of 1.2 applied
            // twice gives 1.44 times the start.
            Vector3 _yourScale = transform.localScale * gameConfig.stage.StageScaleUpRate;

            LeanTween.scale(gameObject, _yourScale, _fTime)
                .setOnComplete(()=> {
                    m_isScaling = false;
                }).setEase(gameGlobal.stageManager.scaleUpStageAni);
        }
    }

    public void StageScaleDown(float _fTime)
    {

        if (!m_isScaling)
        {
            m_isScaling = true;

            Vector3 _yourScale = transform.localScale * gameConfig.stage.StageScaleDownRate;
            LeanTween.scale(gameObject, _yourScale, _fTime)
            .setOnComplete(() =>
            {
                m_isScaling = false;
            }).setEase(gameGlobal.stageManager.nextStageTweenType);
        }
    }
    /// <summary>
    /// Does nothing when no planet or "Blocks" child was found in Awake.
    /// </summary>
    public void setActive_BlockOrPlanet(bool newStatus_)
    {
        if (blockOrPlanetObject != null)
        {
            blockOrPlanetObject.SetActive(newStatus_);
        }
    }

    #endregion
}
