/*
 * Drives a 2D ball through its Rigidbody2D. Direction, speed, spin and collision radius live in
 * PhysicsInfo, and each setter writes the matching velocity or angularVelocity at once. The
 * setters rebuild velocity as normalized direction times speed, so SetDir and SetMoveSpeed can be
 * called in either order. ImpulseAccell runs one coroutine that adds a shrinking bonus on top of
 * the base speed and then restores it. Trigger hits from Player, Block or Boss colliders are
 * queued for other code to drain through GQueueCollider, and Awake must run before any setter
 * because they all use the cached components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball_physics : MonoBehaviour
{
    //방향, (수직 벽돌 충돌, 수평 벽돌 충돌) 
    public enum ColliFlag
    {
        None = 0, 
        Right = (1 << 0),
        Left = (1 << 1),
        Up = (1 << 2), 
        Down = (1 << 3),
    };

    //작동 방식 
    [System.Serializable]
    public class PhysicsInfo
    {
        //앞으로 진행방향 
        public Vector2 m_vDir;

        //속도 
        public float m_fSpeed;

        /// <summary>
        /// m_fAccell is the extra speed an impulse starts with; m_fAcAngularRate scales it into
        /// extra spin while the impulse runs.
        /// </summary>
        public float m_fAccell; 
        public float m_fAngularSpeed;
        public float m_fAcAngularRate;

        /// <summary>
        /// World-space radius is the collider radius times the x scale only, e.g. 0.5 at scale 2
        /// gives 1.0.
        /// </summary>
        public float m_fCollRadius; 
        public bool m_isBounce = true;
    }

    private ColliFlag m_ColliFlag;

    [SerializeField]
    private PhysicsInfo m_PhyInfo;
    private Queue<Collider2D> m_QueueCollider;

    public float m_fDebug_OriMoveSpeed;
    public float m_fDebug_OriAccelSpeed;

    private Rigidbody2D m_Rigi2D; 
    private CircleCollider2D m_Circle2D; 
    private Coroutine m_CRTAccell = null;

    public ColliFlag GSColliFlag
    {
        get
        {
            return m_ColliFlag;
        }
        set
        {
            m_ColliFlag = value;
        }
    }
    public PhysicsInfo GPhyInfo
    {
        get { return m_PhyInfo; }
    }
    public Queue<Collider2D> GQueueCollider
    {
        get
        {
            return m_QueueCollider;
        }
    }
    public Rigidbody2D GRigi2D
    {
        get { return m_Rigi2D; }
    }
    public Coroutine GCRTAccell
    {
        get { return m_CRTAccell; }
    }
    // Use this for initialization
    void Awake()
    {
        // Replaces whatever was serialized into m_PhyInfo, so inspector values for it don't carry
        // into play.
        m_PhyInfo = new PhysicsInfo();
        
        m_Rigi2D = GetComponent<Rigidbody2D>();
        m_Circle2D = GetComponent<CircleCollider2D>();
        m_PhyInfo.m_fCollRadius = (m_Circle2D.radius) * this.transform.localScale.x;
        m_QueueCollider = new Queue<Collider2D>();
    }
    
    void Start()
    {
        
    }

    //멤버 변수 초기화하는 함수 
    public void ResetInfo()
    {
        SetDir(Vector2.zero);
        SetMoveSpeed(0.0f);
        SetAccell(0.0f);
        SetAngularSpeed(0.0f);
        m_PhyInfo.m_fAcAngularRate = 0.0f;
        m_PhyInfo.m_fCollRadius = (m_Circle2D.radius) * this.transform.localScale.x;
        m_PhyInfo.m_isBounce = true;
        m_ColliFlag = ColliFlag.None;
        m_QueueCollider.Clear();
    }

    // Update is called once per frame
    void Update()
    {
    }
   
    public void SetDir(Vector2 _vDir)
    {
        m_PhyInfo.m_vDir = _vDir.normalized;
        m_Rigi2D.velocity = (m_PhyInfo.m_vDir * m_PhyInfo.m_fSpeed);
    }
    public void SetMoveSpeed(float _fSpeed)
    {
        m_PhyInfo.m_fSpeed = _fSpeed;
        m_Rigi2D.velocity = (m_PhyInfo.m_vDir * m_PhyInfo.m_fSpeed);
    }

    /// <summary>
    /// Sets speed to the recorded original times a rate, e.g. 10 × 0.5 = 5; the accel value only
    /// takes effect at the next ImpulseAccell.
    /// </summary>
    public void Debug_SetSpeed(float _fMoveRate, float _fAccelRate)
    {
        m_PhyInfo.m_fSpeed = m_fDebug_OriMoveSpeed * _fMoveRate;
        m_Rigi2D.velocity = (m_PhyInfo.m_vDir * m_PhyInfo.m_fSpeed);


        m_PhyInfo.m_fAccell = m_fDebug_OriAccelSpeed * _fAccelRate;
    }

    public void SetScaleRate(float _fRate)
    {
        this.transform.localScale *= _fRate;
        m_PhyInfo.m_fCollRadius = (m_Circle2D.radius) * this.transform.localScale.x;
    }
    public void SetScale(Vector3 _vScale)
    {
        this.transform.localScale = _vScale;
        m_PhyInfo.m_fCollRadius = (m_Circle2D.radius) * this.transform.localScale.x;
    }

    public void SetScaleTween(Vector3 _vScale, float _fTime)
    {
        LeanTween.scale(gameObject, _vScale, _fTime);
        m_PhyInfo.m_fCollRadius = (m_Circle2D.radius) * _vScale.x;
    }

    public void SetAngularSpeed(float _fSpeed)
    {
        m_PhyInfo.m_fAngularSpeed = _fSpeed;
        m_Rigi2D.angularVelocity = m_PhyInfo.m_fAngularSpeed;
    }

    public void SetAccell(float _fAccell)
    {
        m_PhyInfo.m_fAccell = _fAccell;
    }

    public void ImpulseAccell()
    {
        if(m_CRTAccell != null)
        {
            StopCoroutine(m_CRTAccell);
            m_CRTAccell = null;
        }
        m_CRTAccell = StartCoroutine(StartAccell());
    }

    IEnumerator StartAccell()
    {
        // The bonus starts at m_fAccell and each frame loses 2^t − 1, where t grows by 0.75 per
        // second. The first frame loses nothing, and losses then rise steadily until, after about
        // 1.33 s, each frame removes 1.
        float _tempAccell = m_PhyInfo.m_fAccell;

        float _temp = 0.0f;
        while (true)
        {
            m_Rigi2D.velocity = (m_PhyInfo.m_vDir * (m_PhyInfo.m_fSpeed + _tempAccell));
            // The spin bonus uses the full m_fAccell, not the shrinking one, so it stays constant
            // until the impulse ends.
            m_Rigi2D.angularVelocity = (m_PhyInfo.m_fAngularSpeed + (m_PhyInfo.m_fAccell * m_PhyInfo.m_fAcAngularRate));


            _tempAccell -= Mathf.Pow(2.0f, _temp) - 1;
            _temp += Time.deltaTime * 0.75f;
            // With m_fAccell at 0 or below, the first frame already reaches this branch, so the
            // impulse ends at once with base velocities restored.
            if (_tempAccell <= 0.0f)
            {
                m_Rigi2D.velocity = (m_PhyInfo.m_vDir * m_PhyInfo.m_fSpeed);
                m_Rigi2D.angularVelocity = m_PhyInfo.m_fAngularSpeed;
                break;
            }
            yield return null;
        }
        m_CRTAccell = null;
    }

     void OnTriggerEnter2D(Collider2D collision)
    {
        //충돌 호출  비활성화 되어 있는 경우는 넘어가게. 
        if ((enabled == true) && (collision.tag == "Player"
            || collision.tag == "Block"
            || collision.tag == "Boss"))
        {
            // Each entry is queued as it arrives, so the same collider can appear more than once
            // before the queue is drained.
            m_QueueCollider.Enqueue(collision);
        }
        

    }
}
