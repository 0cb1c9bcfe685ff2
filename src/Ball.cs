/*
 * Base class for the game's balls. Awake resets the serialized info but keeps its inspector-set
 * type, and caches the sibling Ball_physics. While the ball is enabled, ColliHandling is
 * subscribed to Ac_Colli; each call works through the physics collider queue and may start the
 * acceleration trail. ShootBall turns physics on and sets its motion, and each subclass supplies
 * Init.
 */
using UnityEngine;

//AbstractClass 
public abstract class Ball : MonoBehaviour
{
    //공 종류 : BallsManager.m_Balls 의 인덱스 
    public enum BallType
    {
        Main,
        Sub,
    }

    //공 정보 
    [System.Serializable]
    public struct BallInfo
    {
        public BallType m_Type;
        public bool m_isLive;
        public float m_fDMG;
    }
    [SerializeField]
    protected BallInfo m_BallInfo;

    protected Ball_physics m_BallPhy;

    // BallsManager.Update calls this when Ball_physics has queued colliders.
    public System.Action Ac_Colli;

    private Coroutine m_CRTAccellFX = null;

    public Ball_physics GSBallPhy
    {
        get
        {
            return m_BallPhy;
        }
    }
    public BallInfo GSBallInfo
    {
        get
        {
            return m_BallInfo;
        }
    }
    public Coroutine GSCRTAccellFX
    {
        get
        {
            return m_CRTAccellFX;
        }
        set
        {
            m_CRTAccellFX = value;
        }
    }

    protected virtual void Awake()
    {
        //기기에서 처음 켜질시에 초기화해야하는 작업들 
        BallInfo _BallInfoTemp = m_BallInfo;
        // After the reset, a fresh ball has m_isLive false and m_fDMG 0 until something sets them.
        m_BallInfo = new BallInfo();
        m_BallInfo.m_Type = _BallInfoTemp.m_Type;

        m_BallPhy = GetComponent<Ball_physics>();
        if (m_BallPhy == null)
        {
            Debug.LogWarning("Ball : GetComponent<Ball_physics> Failed");
        }
    }

    protected virtual void OnEnable()
    {
        registerGameFlowDelegator(true);
    }

    protected virtual void OnDisable()
    {
        registerGameFlowDelegator(false);
    }

    /// <summary>
    /// The subscription follows the enabled state, so invoking Ac_Colli on a disabled ball does
    /// nothing.
    /// </summary>
    protected virtual void registerGameFlowDelegator(bool _isEnable)
    {
        if (_isEnable == true)
        {
            Ac_Colli += ColliHandling;
        }
        else
        {
            Ac_Colli -= ColliHandling;
        }
    }

    //충돌 큐 처리 
    private void ColliHandling()
    {
        BallFuntionTools.BallCollisionFuntion.ColliHandling(gameObject, m_BallPhy.GQueueCollider);

        // A bounce off the accelerating bar starts a boost; its trail effect runs on the manager
        // and clears GSCRTAccellFX when the boost ends.
        if (m_BallPhy.GCRTAccell != null && m_CRTAccellFX == null)
        {
            m_CRTAccellFX = gameGlobal.ballManager.StartCoroutine(BallsManager.Create_FxAcell(this));
        }
    }

    public abstract void Init();

    public virtual void Dead()
    {
        // Only the flag changes; physics stays enabled and the subscription stays in place.
        m_BallInfo.m_isLive = false;
    }

    public virtual void ShootBall(Vector2 _vDir, float _fMoveSpeed, float _fAngularSpeed)
    {
        m_BallPhy.enabled = true;
        m_BallPhy.SetDir(_vDir);
        m_BallPhy.SetMoveSpeed(_fMoveSpeed);
        m_BallPhy.SetAngularSpeed(_fAngularSpeed);
    }
}
