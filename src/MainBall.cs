/*
 * Main ball: it registers itself as the Main ball in Awake. In Start it hooks into the game flow
 * so the player's death hides it, the pre-stage and dead-and-reshoot events park it frozen above
 * the player, and stagePlay launches it. Start ends by calling Dead, so the ball begins hidden and
 * inactive until one of those events brings it back. preStageStart and Init both rescale the ball
 * for the stage and place it just above the player, and ShootBall switches physics back on and
 * sets direction, speed and spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainBall : Ball
{
    private GameObject m_FXAcell;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        //매니저가 생길시에 매니저에 자신을 등록 
        gameGlobal.ballManager.PushBall(BallType.Main, this); 
    }

    void Start()
    {
        //preStage 할시에 날아가고자 하는 위치를 정하기 때문에 , 닫히지 않게. 
        gameFlow.preStagePlay += delegate () {
            // preStageStart is passed along with a check of the mode's m_isIntroEnd flag, so
            // placement is tied to the intro having ended.
            AppTools.conditionSatisfactionThenCallback(
                gameGlobal.gameMod,
                delegate () {
                    if ((gameGlobal.gameMod as B2_30Mod_Main).m_isIntroEnd)
                        return true;
                    return false;
                },
                delegate ()
                {
                    preStageStart();
                });
        };

        // Orders 1 and 2 queue preStageStart ahead of StartCRTFollowPlayer on the same event.
        OrderlyDelegate.AddOrderDelegate(ref gameFlow.deadAndMainballShoot, preStageStart, 1);
        OrderlyDelegate.AddOrderDelegate(ref gameFlow.deadAndMainballShoot, StartCRTFollowPlayer, 2);
        gameFlow.onPlayerDead += Dead;
        Dead(); 
    }

    protected override void registerGameFlowDelegator(bool _isEnable)
    {
        Debug.Log("MainBall.registerGameFlowDelegator");
        base.registerGameFlowDelegator(_isEnable);

        if (_isEnable == true)
        {
            gameFlow.stagePlay += StartShootBall;
        }
        else
        {
            gameFlow.stagePlay -= StartShootBall;
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public override void Init()
    {
        gameObject.SetActive(true);
        m_BallInfo.m_Type = BallType.Main;
        m_BallInfo.m_isLive = true;
        m_BallInfo.m_fDMG = gameData.userData.dmgMainBall;

        float _fResizeRate = BallFuntionTools.BallResizeData.ResizeNextStageScale();
        // Rescaling comes first because it updates m_fCollRadius, which the placement below adds
        // in. For example, player y 0, collider height 0.5 and radius 0.25 put the ball at 0.85.
        m_BallPhy.SetScale(gameConfig.ball.standardScale * _fResizeRate);

        BallFuntionTools.BallResizeData.ResizeNextStageEtc(this.gameObject, _fResizeRate);

        //메인 공 위치 Player 위 
        this.transform.position = new Vector3(
            gameGlobal.player.transform.position.x,
            gameGlobal.player.transform.position.y + gameGlobal.player.m_PlayerInfo.m_fCollHeight + m_BallPhy.GPhyInfo.m_fCollRadius + 0.1f,
            gameGlobal.player.transform.position.z);
    }
    public void preStageStart()
    {
        gameObject.SetActive(true);
        // Physics stays off so the ball sits above the player until ShootBall turns simulation
        // back on.
        m_BallPhy.GRigi2D.simulated = false;
        m_BallInfo.m_isLive = true;

        float _fResizeRate = BallFuntionTools.BallResizeData.ResizeNextStageScale();
        m_BallPhy.SetScale(gameConfig.ball.standardScale * _fResizeRate);

        m_BallPhy.SetMoveSpeed(0.0f);
        m_BallPhy.SetAngularSpeed(0.0f);

        //메인 공 위치 Player 위 
        this.transform.position = new Vector3(
            gameGlobal.player.transform.position.x,
            gameGlobal.player.transform.position.y + gameGlobal.player.m_PlayerInfo.m_fCollHeight + m_BallPhy.GPhyInfo.m_fCollRadius + 0.1f,
            gameGlobal.player.transform.position.z);

        // Fades the ball back in, undoing the instant alpha 0 that Dead applies.
        LeanTween.alpha(gameObject, 1.0f, gameConfig.timeDur.basic);

        m_FXAcell = null;
    }

    public void StartCRTFollowPlayer()
    {
        StartCoroutine(CRT_FollowPlayerPosX());
    }

    IEnumerator CRT_FollowPlayerPosX()
    {
        while (true)
        {
            // While the mode's reshoot flag stays true, the ball tracks the player's x each frame;
            // once it clears, the ball launches and the coroutine ends.
            if (true == (gameGlobal.gameMod as B2_30Mod_Main).m_isDeadAndMainballReShoot)
            {
                this.transform.position = new Vector3(
                    gameGlobal.player.transform.position.x,
                    this.transform.position.y,
                    this.transform.position.z
                );
            }
            else
            {
                StartShootBall();
                break;
            }
            yield return null;
        }
    }

    public override void Dead()
    {
        m_FXAcell = null;
        LeanTween.alpha(this.gameObject, 0.0f, 0.0f);
        m_BallInfo.m_isLive = false;
        this.transform.position = Vector3.one;
        m_BallPhy.ResetInfo();
        gameObject.SetActive(false);
    }

    public override void ShootBall(Vector2 _vDir, float _fMoveSpeed, float _fAngularSpeed)
    {
        m_BallPhy.GRigi2D.simulated = true;

        // ResetInfo zeroes speed and spin, but the arguments were read before this call, so they
        // still apply below.
        m_BallPhy.ResetInfo();


        m_BallPhy.enabled = true;
        m_BallPhy.SetDir(_vDir);
        m_BallPhy.SetMoveSpeed(_fMoveSpeed);
        m_BallPhy.SetAngularSpeed(_fAngularSpeed);
    }

    //생명주기 
    public void StartShootBall()
    {
        Init();
        GameSound.inst.changeMusicToLowPass(false);
        // The launch is always straight up, with the speed and spin Init has just set for the
        // stage's ball size.
        ShootBall(new Vector2(0.0f, 1.0f), m_BallPhy.GPhyInfo.m_fSpeed, m_BallPhy.GPhyInfo.m_fAngularSpeed);

    }
}
