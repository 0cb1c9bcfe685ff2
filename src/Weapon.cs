/*
 * Abstract base for projectiles moved by a Rigidbody2D. Awake keeps only the serialized weapon
 * type and caches the physics components. Start records the box collider's scaled size, and SetDir
 * and SetMoveSpeed point and drive the body. Hitting a Block or Boss, or leaving a tripled stage
 * area, only clears m_isLive. While enabled, Ac_Die is subscribed to the shop event and Dead is
 * added to Ac_Die, and subclasses supply Init and Dead.
 */
using UnityEngine;

//AbstractClass 
public abstract class Weapon : MonoBehaviour
{
    //무기 종류 
    public enum WeaponType
    {
        MINIGUN,
        MACHINEGUN,
        ROCKET,
        LAZER,
        CANON,
        END,
    }

    //무기 정보 
    [System.Serializable]
    public struct WeaponInfo
    {
        //정보 
        public Vector2 m_vDir;
        public float m_fSpeed;
        public float m_fAccell; //가속도 
        public float m_fCollHeight;
        public float m_fCollWidth;
        public float m_fDmg;
        public bool m_isLive;
        public WeaponType m_Type;

    }
    [SerializeField]
    protected WeaponInfo m_WpInfo;

    public System.Action Ac_Die;
    public System.Action Ac_Colli;

    protected BoxCollider2D m_BXC2D;
    protected Rigidbody2D m_Rigi2D;


    public WeaponInfo GWeaponInfo
    {
        get
        {
            return m_WpInfo;
        }
    }
    public Rigidbody2D GRigi2D
    {
        get
        {
            return m_Rigi2D;
        }
    }

    //WeaponManager Tool 을 통한 Init ~ Dead 과정 
    protected virtual void OnEnable()
    {
        registerGameFlowDelegator(true);
    }

    protected virtual void OnDisable()
    {
        registerGameFlowDelegator(false);

    }

    //각자 따로 초기화 되어야 하는 업무에 대해 초기화 , Dead X 
    protected virtual void registerGameFlowDelegator(bool _isEnalbe)
    {
        //기본적으로 게임 상점으로 넘어갔을 때 초기화.
        if (_isEnalbe == true)
        {
            gameFlow.goToShop += Ac_Die;
            Ac_Die += Dead;
        }
        else
        {
            gameFlow.goToShop -= Ac_Die;
            Ac_Die -= Dead;
        }


    }
    protected virtual void Awake()
    {
        //기기에서 처음 켜질시에 초기화해야하는 작업들 
        WeaponInfo _WpInfoTemp = m_WpInfo;
        // Resetting the struct discards every serialized field except m_Type.
        m_WpInfo = new WeaponInfo();
        m_WpInfo.m_Type = _WpInfoTemp.m_Type;

        m_Rigi2D = GetComponent<Rigidbody2D>();
        if (m_Rigi2D == null)
        {
            Debug.LogWarning("No Rigidbody2D Component");
        }

        m_BXC2D = GetComponent<BoxCollider2D>();
        if(m_BXC2D == null)
        {
            Debug.LogWarning("Weapon : GetComponent<BoxCollider2D> Failed");
        }
    }

    protected virtual void Start()
    {
        // Uses the full scaled size, e.g. a 0.2 × 1 box at scale 2 gives 0.4 wide and 2 high.
        m_WpInfo.m_fCollWidth = m_BXC2D.size.x * this.transform.localScale.x;
        m_WpInfo.m_fCollHeight = m_BXC2D.size.y * this.transform.localScale.y;
    }

    protected abstract void Init();

    protected abstract void Dead();
    
    //움직임 1 : DIr 및, Speed 지정 및, Accell 쓸 사람은 쓰라고 있는거. 
    public void SetDir(Vector2 _vDir)
    {
        if (_vDir.normalized.y >= 0)
        {
            // Facing up or sideways, rotation is −x·90°: (1,0) gives −90 and (0,1) gives 0.
            m_Rigi2D.rotation = ((-1.0f) * _vDir.normalized.x * 90.0f);
        }
        else
        {
            if (_vDir.normalized.x >= 0)
            {
                // Facing down, rotation is 180 + x·90°: (0,−1) gives 180 and (0.6,−0.8) gives 234.
                m_Rigi2D.rotation = 180.0f - ((-1.0f) * _vDir.normalized.x * 90.0f);
            }
            else
            {
                m_Rigi2D.rotation = 180.0f - ((-1.0f) * _vDir.normalized.x * 90.0f);
            }
        }
        // A zero vector normalizes to zero, leaving the body at rest whatever the speed.
        m_WpInfo.m_vDir = new Vector2(_vDir.x, _vDir.y).normalized;
        m_Rigi2D.velocity = (m_WpInfo.m_vDir * m_WpInfo.m_fSpeed);
    }
    
    public void SetMoveSpeed(float _fSpeed)
    {
        m_WpInfo.m_fSpeed = _fSpeed;
        m_Rigi2D.velocity = (m_WpInfo.m_vDir * m_WpInfo.m_fSpeed);
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        //충돌 호출  비활성화 되어 있는 경우는 넘어가게.
        if (enabled == true)
        {
            // Only the flag changes here; nothing in this class disables or destroys the object.
            if (collision.tag == "Block" || collision.tag == "Boss")
            {
                m_WpInfo.m_isLive = false;
            }
        }
    }

    protected virtual void Update()
    {
        // The weapon stays live while inside three times the stage's x range and below three times
        // its max y, padded by its full width and height. For example, maxStagePosx 5 allows x up
        // to 15 plus the width. No lower y limit is tested.
        if (transform.position.x - m_WpInfo.m_fCollWidth < gameConfig.stage.maxStagePosx * 3.0f
            && transform.position.x + m_WpInfo.m_fCollWidth > gameConfig.stage.minStagePosx * 3.0f
            && transform.position.y - m_WpInfo.m_fCollHeight < gameConfig.stage.maxStagePosy * 3.0f)
        {

        }
        else
        {
            m_WpInfo.m_isLive = false;
        }
    }
}
