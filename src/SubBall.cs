/*
 * Pooled secondary ball: it registers as a Sub ball on Awake, dies whenever the shop event fires
 * while it is enabled, and launches in a direction the caller gives. Init places it 0.3 above the
 * player, higher than the main ball's 0.1. Dead returns the object to the pool rather than only
 * deactivating it.
 */
using UnityEngine;

public class SubBall : Ball
{
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        //매니저가 생길시에 매니저에 자신을 등록 .
        gameGlobal.ballManager.PushBall(BallType.Sub, this);
        
    }

    void Start()
    {

    }

    protected override void registerGameFlowDelegator(bool _isEnalbe)
    {
        base.registerGameFlowDelegator(_isEnalbe);
        //기본적으로 게임 상점으로 넘어갔을 때 초기화.
        if (_isEnalbe == true)
        {
            gameFlow.goToShop += Dead;
        }
        else
        {
            gameFlow.goToShop -= Dead;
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

    /// <summary>
    /// Unlike the main ball, this doesn't activate the object; that is left to whoever takes it
    /// from the pool.
    /// </summary>
    public override void Init()
    {

        m_BallInfo.m_Type = BallType.Sub;
        m_BallInfo.m_isLive = true;
        m_BallInfo.m_fDMG = gameData.userData.dmgSubBall;

        float _fResizeRate = BallFuntionTools.BallResizeData.ResizeNextStageScale();
        m_BallPhy.SetScale(gameConfig.ball.standardScale * _fResizeRate);
        BallFuntionTools.BallResizeData.ResizeNextStageEtc(this.gameObject, _fResizeRate);

        //공 위치 Player 위 
        this.transform.position = new Vector3(
            gameGlobal.player.transform.position.x,
            gameGlobal.player.transform.position.y + gameGlobal.player.m_PlayerInfo.m_fCollHeight + m_BallPhy.GPhyInfo.m_fCollRadius + 0.3f,
            gameGlobal.player.transform.position.z);
    }

    public override void Dead()
    {
        m_BallInfo.m_isLive = false;
        // Disabling Ball_physics makes its trigger handler stop queuing hits; ShootBall turns it
        // back on.
        m_BallPhy.enabled = false;
        this.transform.position = Vector3.one;
        m_BallPhy.ResetInfo();

        //sub 볼은 오브젝트 풀링 
        gameGlobal.objectPool.deactiveObject(this.gameObject);
    }


    //Main BAll 과 달리 방향을 지정할 수 없고, 액티브와 동시에 설정함.
    public override void ShootBall(Vector2 _vDir, float _fMoveSpeed, float _fAngularSpeed)
    {
        m_BallPhy.enabled = true;
        m_BallPhy.SetDir(_vDir);
        m_BallPhy.SetMoveSpeed(_fMoveSpeed);
        m_BallPhy.SetAngularSpeed(_fAngularSpeed);
    }

    //생명주기 
    public void StartShootBall(Vector2 _vDir)
    {
        Init();
        // Launches toward the given direction with the speed and spin already in PhysicsInfo after
        // Init.
        ShootBall(_vDir, m_BallPhy.GPhyInfo.m_fSpeed, m_BallPhy.GPhyInfo.m_fAngularSpeed);
    }
}
