using System;
using System.Collections.Generic;
using UnityEngine;
#if ENABLE_LOG
using Debug = UnityEngine.Debug;
#endif
//=================================================================================================================
//
//  Player_Bar.cs
//
//=================================================================================================================

public class Player_Bar : MonoBehaviour {
    //*  Public Variables
    #region Level Property

    public PlayerInfo m_PlayerInfo;

    //*  Private Variables
    int m_iTweenMoveId;         // LeanTween 무빙을 실시한 인덱스
    float m_fTweenMoveGoalX;    // the x that move goes to
    BoxCollider2D m_BXC2D;
    SpriteRenderer m_SRD;
    InvenTory m_INVEN;
    UIInvenTory m_UIInven;
    Queue<Collider2D> m_QueueAccelCollider;            //* ZigZagAmel 아이템을 먹을 경우, 대기하는 곳
    public bool m_isFirstTouch;            //* 터치를 했다면, 인게임으로 넘어간다.
    public bool m_isAcell;                 //* 가속 여부 확인용
    public float m_fSpeed;

    //*  Private System.Action
    public System.Action Ac_AccellColli;
    public System.Action Ac_InitEndThanFuc;
    #endregion
    #region Private & Property Method

    public InvenTory GInven {
        get { return m_INVEN; }
    }

    public Queue<Collider2D> GQueueAccelCollider
    {
        get { return m_QueueAccelCollider; }
    }

    void Awake()
    {
        gameGlobal.player = this;

        m_BXC2D = GetComponent<BoxCollider2D>();
        m_SRD = GetComponentInChildren<SpriteRenderer>();
        m_INVEN = GetComponentInChildren<InvenTory>();
        m_UIInven = (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).stageUi.GetComponentInChildren<UIInvenTory>();
        m_UIInven.m_InGameInven = m_INVEN;
    }

    void Start()
    {
        //*  Register Delegator
        registerGameFlowDelegator();

        //*  AbillityValue Set
        m_PlayerInfo = new PlayerInfo();

        //*  List Initialize
        m_QueueAccelCollider = new Queue<Collider2D>();

        //*  Information Initialize
        m_PlayerInfo.m_vDir = Vector3.one;
        m_PlayerInfo.m_fCollWidth = m_BXC2D.size.x * transform.localScale.x;
        m_PlayerInfo.m_fCollHeight = m_BXC2D.size.y * transform.localScale.y;

        m_iTweenMoveId = 0;
        m_isFirstTouch = false;

        Dead();
    }

    void OnEnable()
    {
        //*  Register Delegator
        registerKeyMgDelegator(true);
    }

    void OnDisable()
    {
        //*  UnRegister Delegator
        registerKeyMgDelegator(false);
    }

    void registerGameFlowDelegator()
    {
        Debug.Log("Player_Controll.registerGameFlowDelegator");


        gameFlow.preStagePlay += Init;
        gameFlow.onPlayerDead += Dead;

        gameFlow.goToShop += () => {
            m_INVEN.ResetInven();
        };

        gameFlow.nextStage += () => {
            Vector2 vScale = ResizeNextStageScale();

            SetScaleTween(new Vector3(vScale.x, vScale.y, transform.localScale.z), gameConfig.stage.StageSwitchTime);
        };

        Ac_AccellColli += () => {
            Create_FxPlayerBarTouch(this, m_QueueAccelCollider);
        };
    }
    void registerKeyMgDelegator(bool _registerOn)
    {
        Debug.Log("Player_Controll.registerKeyMgDelegator");


        if (_registerOn)
        {
            gameGlobal.keyManager.touchBegin += Touch_Begin;
            gameGlobal.keyManager.touchMove += Touch_Move;
            gameGlobal.keyManager.touchEnd += Touch_End;
            gameGlobal.keyManager.touchStationary += Touch_Stationary;
        }
        else
        {
            gameGlobal.keyManager.touchBegin -= Touch_Begin;
            gameGlobal.keyManager.touchMove -= Touch_Move;
            gameGlobal.keyManager.touchEnd -= Touch_End;
            gameGlobal.keyManager.touchStationary -= Touch_Stationary;
        }
    }

    void Init() {

        gameObject.SetActive(true);
        m_QueueAccelCollider.Clear();

        Vector2 vScale = ResizeNextStageScale();
        SetScale(new Vector3( vScale.x, vScale.y, transform.localScale.z));
        transform.position = new Vector3(gameConfig.player.InitPlayerPosition.x, gameConfig.player.InitPlayerPosition.y, gameConfig.player.InitPlayerPosition.z);
        m_isFirstTouch = false;

        //* BGM SEt
        GameSound.inst.playMusicInGame(false);
        GameSound.inst.changeMusicToLowPass(false);

        LeanTween.alpha(gameObject, 1.0f, gameConfig.timeDur.basic).setOnComplete(Ac_InitEndThanFuc);
        LeanTween.value(gameObject, new Vector2(0f, m_SRD.size.y), new Vector2(6.55f, m_SRD.size.y), gameConfig.timeDur.wait1Sec)
            .setOnUpdate((Vector2 val) =>
            {
                m_SRD.size = val;
            }).setEase(LeanTweenType.easeOutBack);
    }

    void Update()
    {
        if (m_QueueAccelCollider.Count != 0)
        {
            Ac_AccellColli();
        }
    }

    void Dead() {

        m_QueueAccelCollider.Clear();
        LeanTween.alpha(gameObject, 0.0f, 0.0f);
        gameObject.SetActive(false);
    }

    void Touch_Begin()
    {
        CheckTweeningCancel();
        if (!m_isFirstTouch && (gameGlobal.gameMod as B2_30Mod_Main).m_isIntroEnd)
        {
            m_isFirstTouch = true;
            gameFlow.stagePlay();
        }
    }

    void Touch_Move()
    {
        if (!m_isFirstTouch)
        {
            return;
        }

        CheckTweeningCancel();

        //* 가로 픽셀 수
        float fcurPixel;
           fcurPixel = gameGlobal.keyManager.m_TouchInfo.curTouch.position.x / Screen.width * gameConfig.gen.resoulutionWidth;

        //* 픽셀 수를 유니티 단위로 변환
        Vector3 goalPos = new Vector3(
            (fcurPixel - gameConfig.gen.resoulutionWidth * 0.5f) / gameConfig.gen.pixelsPerUnit,
            0,
            0f
            );

        m_fTweenMoveGoalX = goalPos.x;
        m_iTweenMoveId = LeanTween.moveX(gameObject, goalPos.x, gameConfig.timeDur.delayMin)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnComplete(() => FinishMoveCallBack()).id;

        SetDir(goalPos);

        //* * * * * * * * *
        //* 터치한 Speed 값을 구하여 가속값 확인.
        float fDist = Mathf.Abs(goalPos.x - transform.position.x);
        m_fSpeed = fDist / Time.deltaTime;

        // 가속 체크
        if (!m_isAcell && m_fSpeed > gameConfig.player.accelSpeed)
        {
            m_isAcell = true;

            AppTools.waitThenCallback(this, gameConfig.timeDur.veryShortTime, () => {
                m_isAcell = false;
            });
        }
    }

    void Touch_End()
    {
        if (!m_isFirstTouch)
        {
            return;
        }

        // A move still running settles at its goal: the clamp checks there and takes over from the move.
        float fSettleX = (m_iTweenMoveId != 0) ? m_fTweenMoveGoalX : transform.position.x;

        //* 오른쪽 제한
        if (fSettleX + m_PlayerInfo.m_fCollWidth * 0.5f > gameConfig.stage.maxStagePosx)
        {
            CheckTweeningCancel();

            float moveClampX;
            moveClampX = transform.position.x + m_PlayerInfo.m_fCollWidth * 0.5f - gameConfig.stage.maxStagePosx;
            Vector3 tailPosition = new Vector3(moveClampX, 0f, 0f);
            m_iTweenMoveId = LeanTween.moveX(gameObject, transform.position.x - moveClampX, gameConfig.timeDur.shortTime)
                .setEase(LeanTweenType.easeOutBack)
                .setOnComplete(() => SetDir(transform.position)).id;
            SetDir(tailPosition);
        }
        //* 왼쪽 제한
        else if (fSettleX - m_PlayerInfo.m_fCollWidth * 0.5f < gameConfig.stage.minStagePosx)
        {
            CheckTweeningCancel();
            float moveClampX = gameConfig.stage.minStagePosx - (transform.position.x - m_PlayerInfo.m_fCollWidth * 0.5f);
            Vector3 tailPosition = new Vector3(moveClampX, 0f, 0f);
            m_iTweenMoveId = LeanTween.moveX(gameObject, transform.position.x + moveClampX, gameConfig.timeDur.shortTime)
                .setEase(LeanTweenType.easeOutBack)
                .setOnComplete(() => SetDir(transform.position)).id;
            SetDir(tailPosition);
        }
        else
        {
            SetDir(transform.position);
        }
    }

    void Touch_Stationary()
    {
        if (!m_isFirstTouch)
        {
            return;
        }

        SetDir(transform.position);
    }
    #endregion

    public void SetDir(Vector3 _goalPos)
    {
        m_PlayerInfo.m_vDir = _goalPos - transform.position;
        m_PlayerInfo.m_vDir.y = 0f;
        m_PlayerInfo.m_vDir.Normalize();
    }

    public void SetScale(Vector3 _vScale) {

        transform.localScale = _vScale;
        m_PlayerInfo.m_fCollWidth = m_BXC2D.size.x * transform.localScale.x;
        m_PlayerInfo.m_fCollHeight = m_BXC2D.size.y * transform.localScale.y;
    }

    public void SetScaleTween(Vector3 _vScale, float _fTime)
    {
        LeanTween.scaleX(gameObject, _vScale.x, _fTime);
        LeanTween.scaleY(gameObject, _vScale.y, _fTime);

        m_PlayerInfo.m_fCollWidth = m_BXC2D.size.x * _vScale.x;
        m_PlayerInfo.m_fCollHeight = m_BXC2D.size.y * _vScale.y;
    }

    void CheckTweeningCancel()
    {
        if (m_iTweenMoveId != 0)
        {
            LeanTween.cancel(m_iTweenMoveId);
            m_iTweenMoveId = 0;
        }
    }
    /// <summary>
    /// 움직임이 끝나면 실행되는 Action
    /// </summary>
    void FinishMoveCallBack()
    {
        m_iTweenMoveId = 0;
    }
    #region Struct

    public class PlayerInfo
    {
        //* * * *
        //* Necessary Value

        public Vector3 m_vDir;

        //* Collider Inform
        public float m_fCollHeight;
        public float m_fCollWidth;
    }
    #endregion

    private void OnTriggerEnter2D(Collider2D collision) {

        if (collision.gameObject.GetComponent<Item>())
        {
            if (m_QueueAccelCollider != null)
            {
                // 인벤 아이템 푸쉬
                m_INVEN.PushInven(collision.gameObject.GetComponent<Item>());
                collision.gameObject.GetComponent<Item>().Extinction();

                gameFlow.eatItem();
            }
        }
    }

    public static void Create_FxPlayerBarTouch(Player_Bar _playerBar, Queue<Collider2D> _QueueCollisions) {
        while(_QueueCollisions.Count != 0)
        {
            //*  Collision 값을 Queue 에서 Dequeue 하여 값을 찾아간다.
            Collider2D _targetCollider = _QueueCollisions.Dequeue();

            Vector2 vStartPos;

            if (_targetCollider.transform.position.y >= _playerBar.transform.position.y)
            {
                if (_targetCollider.transform.position.x >= _playerBar.transform.position.x)
                {
                    vStartPos = new Vector2(_playerBar.transform.position.x + (_targetCollider.transform.position.x - _playerBar.transform.position.x),
                        _playerBar.transform.position.y + _playerBar.m_PlayerInfo.m_fCollHeight);

                    gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[2], new Vector3(vStartPos.x, vStartPos.y, 0f), Quaternion.Euler(new Vector3(0, 180, 0)), true);
                }
                else
                {
                    vStartPos = new Vector2(_playerBar.transform.position.x - (_playerBar.transform.position.x - _targetCollider.transform.position.x),
                        _playerBar.transform.position.y + _playerBar.m_PlayerInfo.m_fCollHeight);

                    gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[2], new Vector3(vStartPos.x, vStartPos.y, 0f), Quaternion.Euler(new Vector3(0, 0, 0)), true);
                }
            }
        }
    }

    public static Vector2 ResizeNextStageScale() {

        float _Xscale = 0.0f;
        float[] auXScale = { 1.5f, 1.34f, 1.16f, 1.05f, 1f, 0.916f, 0.9f, 0.88f, 0.87f, 0.83f, 0.67f, 0.62f, 0.58f, 0.55f, 0.5f, 0.44f, 0.41f, 0.38f, 0.368f, 0.35f, 0.3f };
        float LevelSet = (gameData.userData.curStage + (gameData.userData.curloofStageCount * gameConfig.stage.FinalStage)) * 5;

        if (LevelSet + 50f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[0];

        }
        else if (LevelSet + 30f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[1];
        }
        else if (LevelSet + 20f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[2];
        }
        else if (LevelSet + 10f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[3];
        }
        else if (LevelSet + 7f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[4];
        }
        else if (LevelSet + 5f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[5];
        }
        else if (LevelSet + 4f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[6];
        }
        else if (LevelSet + 3f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[7];
        }
        else if (LevelSet + 2f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[8];
        }
        else if (LevelSet + 1f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[9];
        }
        else if (LevelSet <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[10];
        }
        else if (LevelSet - 1f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[11];
        }
        else if (LevelSet - 2f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[12];
        }
        else if (LevelSet - 3f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[13];
        }
        else if (LevelSet - 5f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[14];
        }
        else if (LevelSet - 8f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[15];
        }
        else if (LevelSet - 10f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[16];
        }
        else if (LevelSet - 15f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[17];
        }
        else if (LevelSet - 20f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[18];
        }
        else if (LevelSet - 30f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Xscale = auXScale[19];
        }
        else
        {
            _Xscale = auXScale[20];
        }

        float _Yscale = 0.0f;
        float[] auYscale = { 1f, 0.89f, 0.78f, 0.7f, 0.67f, 0.61f, 0.6f, 0.58f, 0.57f, 0.55f, 0.44f, 0.41f, 0.38f, 0.36f, 0.33f, 0.29f, 0.27f, 0.25f, 0.24f, 0.23f, 0.2f };
        float YLevelSet = (gameData.userData.curStage + (gameData.userData.curloofStageCount * gameConfig.stage.FinalStage)) * 5;

        if (YLevelSet + 50f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[0];

        }
        else if (YLevelSet + 30f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[1];
        }
        else if (YLevelSet + 20f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[2];
        }
        else if (YLevelSet + 10f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[3];
        }
        else if (YLevelSet + 7f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[4];
        }
        else if (YLevelSet + 5f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[5];
        }
        else if (YLevelSet + 4f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[6];
        }
        else if (YLevelSet + 3f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[7];
        }
        else if (YLevelSet + 2f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[8];
        }
        else if (YLevelSet + 1f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[9];
        }
        else if (YLevelSet <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[10];
        }
        else if (YLevelSet - 1f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[11];
        }
        else if (YLevelSet - 2f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[12];
        }
        else if (YLevelSet - 3f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[13];
        }
        else if (YLevelSet - 5f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[14];
        }
        else if (YLevelSet - 8f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[15];
        }
        else if (YLevelSet - 10f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[16];
        }
        else if (YLevelSet - 15f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[17];
        }
        else if (YLevelSet - 20f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[18];
        }
        else if (YLevelSet - 30f <= gameData.playerLeveldt.barScaleLevel)
        {
            _Yscale = auYscale[19];
        }
        else
        {
            _Yscale = auYscale[20];
        }

        return new Vector2(_Xscale, _Yscale);
    }
}
