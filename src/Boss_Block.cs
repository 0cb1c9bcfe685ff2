/*
 * A block shaped by a PolygonCollider2D whose vertices become world-space points and edges, which
 * BlocksManager uses to place touch effects on the boss outline. The collider stays disabled after
 * Init. It is enabled again, with the HP slider shown and filled, when nextStage or stagePlay
 * fires on the stage in which the boss appears. Damage from queued Ball and Weapon colliders
 * lowers the boss's life and updates the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boss_Block : B2_Block
{
    protected PolygonCollider2D m_PGC2D;

    /// <summary>
    /// Polygon vertices after scaling and moving into world space; rebuilt by calulatePointAndLine.
    /// </summary>
    public Vector2[] m_fCollPoint;
    /// <summary>
    /// Edge i joins vertex i to vertex i+1, and the last edge wraps back to vertex 0.
    /// </summary>
    public B2_Line[] m_CollLines;

    [Header("외부 컴포넌트")]
    public Slider bossHpBar;
    public PlanetControl planetControl;

    protected override void Awake()
    {
        base.Awake();
    }

    private void findMyComponent(){
        m_PGC2D = GetComponent<PolygonCollider2D>();
        planetControl = gameObject.GetComponent<PlanetControl>();
        // The slider is searched for under a child named canvas_BossHpBar only when none is
        // assigned, and it stays hidden until the boss's stage starts.
        if(bossHpBar == null){
            Transform canvas_BossHpBar = transform.Find("canvas_BossHpBar");
            if(canvas_BossHpBar){              
                bossHpBar = canvas_BossHpBar.GetComponentInChildren<Slider>();
                if(bossHpBar != null && bossHpBar.gameObject.activeSelf){
                    bossHpBar.gameObject.SetActive(false);
                }
            }
        }

    }

    protected override void Start()
    {
        findMyComponent();
        base.Start();
        // findMyComponent must have run by this point, since m_PGC2D is read here and Init
        // disables it. m_CollLines is sized once to the point count.
        m_fCollPoint = m_PGC2D.points;
        m_CollLines = new B2_Line[m_fCollPoint.Length];

        calulatePointAndLine();
        Init();
    }
    /// <summary>
    /// 소환체와 블록들의 충돌을 세밀하게 설정하기 위한 point와 line Init
    /// </summary>
    public void calulatePointAndLine()
    {
        // Point 계산
        m_fCollPoint = m_PGC2D.points;

        // Only scale and position are applied to each point. Example: point (1,2) with scale (2,2)
        // and position (5,0) gives (7,4).
        for (int i = 0; i < m_fCollPoint.Length; i++)
        {
            m_fCollPoint[i].x *= transform.localScale.x;
            m_fCollPoint[i].y *= transform.localScale.y;

            m_fCollPoint[i] += new Vector2(transform.position.x, transform.position.y);
        }

        // Line 계산
        for (int i = 0; i < m_CollLines.Length; i++)
        {
            // Example with 4 points: the edges are 0-1, 1-2, 2-3 and 3-0.
            int _Order = i + 1;
            if (_Order > m_CollLines.Length - 1)
                _Order = 0;

            m_CollLines[i] = B2_Line.CreateLine(m_fCollPoint[i], m_fCollPoint[_Order]);
        }
    }

    protected override void registerGameFlowDelegator()
    {
        base.registerGameFlowDelegator();

        gameFlow.nextStage += () =>
        {
            // 현재 스테이지에 보스 블록이 나타나는 경우
            if (isActiveAndEnabled && m_BlockInfo.m_iAppearStage == gameData.userData.curStage)
            {
                m_PGC2D.enabled = true;
                showHPBar(true);
                bossHpBar.value = 1.0f;
            }

        };
        gameFlow.stagePlay += () =>
        {
            // 현재 스테이지에 보스 블록이 나타나는 경우
            if (isActiveAndEnabled && m_BlockInfo.m_iAppearStage == gameData.userData.curStage)
            {
                m_PGC2D.enabled = true;
                showHPBar(true);
                bossHpBar.value = 1.0f;
            }
        };

        // The line recompute is registered with order 0, ahead of the effect step at order 1, so
        // the edges follow the boss's current position before the effects project onto them.
        OrderlyDelegate.AddOrderDelegate(ref BlockColli, () =>
        {
            // 블록 충돌시 라인 재 계산
            calulatePointAndLine();
        }, 0);

        OrderlyDelegate.AddOrderDelegate(ref BlockColli, () =>
        {
            // 충돌 이펙트 생성
            BlocksManager.Create_FxBlockTouchBoss(this, m_QueueCollider);
        }, 1);
    }

    public override void Init()
    {
        base.Init();
        // The collider stays off until a nextStage or stagePlay handler finds the boss's stage.
        m_PGC2D.enabled = false;
    }

    /// <summary>
    /// 피격 대미지 확인.
    /// </summary>
    protected override void AttackedDamage()
    {
        base.AttackedDamage();

        // Drains the queue one collider at a time, taking damage from the Ball or Weapon on it.
        // Example: 30 life left out of 120 sets the slider to 0.25.
        while (m_QueueCollider.Count != 0)
        {
            // 해당 블록의 충돌 처리 큐에 들어 있는 대상이 Ball일 경우

            if (m_QueueCollider.Peek().GetComponent<Ball>())
            {
                m_BlockInfo.m_fLife -= m_QueueCollider.Dequeue().GetComponent<Ball>().GSBallInfo.m_fDMG;
            }
            // 해당 블록의 충돌 처리 큐에 들어 있는 대상이 무기 일 경우
            else if (m_QueueCollider.Peek().GetComponent<Weapon>())
            {
                m_BlockInfo.m_fLife -= m_QueueCollider.Dequeue().GetComponent<Weapon>().GWeaponInfo.m_fDmg;
            }

            if (m_BlockInfo.m_fLife <= 0)
            {
                // At zero life or below, the rest of the queue is discarded, which also ends the
                // loop.
                m_BlockInfo.m_isLive = false;
                m_QueueCollider.Clear();
                bossHpBar.value = 0f;
            }
            else
            {
                bossHpBar.value =  m_BlockInfo.m_fLife / m_BlockInfo.m_fMaxLife;
                planetControl.doWhiteFlash(0.15f);

            }
        }
    }
    public void showHPBar(bool status_){
        // find my bossHP
        if(bossHpBar == null){
            Transform canvas_BossHpBar = transform.Find("canvas_BossHpBar");
            if(canvas_BossHpBar){              
                bossHpBar = canvas_BossHpBar.GetComponentInChildren<Slider>();
            }
        }
        if(bossHpBar){
            bossHpBar.gameObject.SetActive(status_);
        }
    }

}
