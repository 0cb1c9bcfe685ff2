/*
 * A pooled vertical beam weapon. Awake caches the beam and charge parts and registers with the
 * weapon manager. Shoot calls Init to reset state and place the weapon above the player, then
 * plays the charge animation while following the shot's x position. At about 70% of the charge
 * frames it shows the beam, sizes the beam to the block it stops at, and enqueues its collider
 * into the hit queues of the blocks the ray crossed. The beam animation's end, or going to the
 * shop, calls Dead, which returns the object to the pool.
 */
using UnityEngine;

public class Lazer : Weapon {

    public GameObject charge;
    public GameObject beam;
    public GameObject beamFX;

    /// <summary>
    /// Extra height added on top of the beam sprite's height whenever the beam effect sprite is
    /// resized in Shoot.
    /// </summary>
    public float beamFX_plusYsize;

    [Range(0f, 1f)] public float chargePoint;
    /// <summary>
    /// True: the beam runs through blocks whose life does not exceed its damage and stops at the
    /// first that would survive. False: it stops at the first block hit.
    /// </summary>
    public bool usePass;

    private SpriteRenderer SPR_beam;
    private SpriteRenderer SPR_beamFX;
    private Mibenia2DSpriteAnimation KAN2D_beam;
    private Mibenia2DSpriteAnimation KAN2D_charge;

    /// <summary>
    /// Set true by Init and by a pass beam that stops at a block, and false by a pass beam that
    /// reaches full length.
    /// </summary>
    [System.NonSerialized]
    public bool useTouchParticle = false;


    #region GameFlowDelegator
    /// <summary>
    /// Hooks Dead to goToShop while enabled and unhooks it when disabled, so a pooled beam never
    /// stays subscribed while inactive.
    /// </summary>
    protected override void registerGameFlowDelegator(bool _isEnalbe)
    {
        base.registerGameFlowDelegator(_isEnalbe);
        if (_isEnalbe)
        {
            gameFlow.goToShop += Dead;
        }
        else
        {
            gameFlow.goToShop -= Dead;
        }
    }
    #endregion

    #region Unity Default Function (Init)

    protected override void OnEnable()
    {
        base.OnEnable();
        beamFX.SetActive(true);
    }

    /// <summary>
    /// Beam and charge are hidden on disable, so a reused pooled beam stays invisible until Shoot
    /// activates them.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        beam.SetActive(false);
        charge.SetActive(false);
    }

    protected override void Awake()
    {
        base.Awake();
        // Each cache is filled only when the component exists; otherwise the field stays null.
        if (beam.GetComponent<SpriteRenderer>()) SPR_beam = beam.GetComponent<SpriteRenderer>();
        if (beamFX.GetComponent<SpriteRenderer>()) SPR_beamFX = beamFX.GetComponent<SpriteRenderer>();
        if (beam.GetComponent<Mibenia2DSpriteAnimation>()) KAN2D_beam = beam.GetComponent<Mibenia2DSpriteAnimation>();
        if (charge.GetComponent<Mibenia2DSpriteAnimation>()) KAN2D_charge = charge.GetComponent<Mibenia2DSpriteAnimation>();
        gameGlobal.weaponManager.Push(WeaponType.LAZER, this);
    }

    /// <summary>
    /// Resets the weapon info and places the weapon above the player: for example, player y 2,
    /// player collision height 0.5 and weapon collision height 0.3 give y = 2 + 0.5 + 0.3 + 0.25 =
    /// 3.05.
    /// </summary>
    protected override void Init()
    {
        m_WpInfo.m_Type = WeaponType.LAZER;
        m_WpInfo.m_vDir = Vector2.one;
        m_WpInfo.m_fSpeed = 0f;
        m_WpInfo.m_fAccell = 0f;
        m_WpInfo.m_isLive = true;

        //위치 설정
        transform.position = new Vector3(gameGlobal.player.transform.position.x, gameGlobal.player.transform.position.y + gameGlobal.player.m_PlayerInfo.m_fCollHeight + m_WpInfo.m_fCollHeight + 0.25f, gameGlobal.player.transform.position.z);

        //빔의 사이즈와 콜라이더 imit
        SPR_beam.size = Vector2.zero;
        // Beam sprite and hit box offset are zeroed, so nothing is drawn or offset until the
        // charge finishes and Shoot sizes them.
        m_BXC2D.offset = Vector2.zero;

        useTouchParticle = true;
    }

    /// <summary>
    /// Level 1 or less returns basicDMG. Each step i from 1 to level-1 adds dmgPerLevel plus
    /// floor((i+1)/dmgPerTerm)*dmgTerm. Example with basic 10, perLevel 2, perTerm 3, term 5 at
    /// level 4: i=1 adds 2, i=2 adds 7, i=3 adds 7, giving 26.
    /// </summary>
    public static float ResizeDmg(int _iLevel)
    {
        float value = gameConfig.weapon.lazer.basicDMG;

        for (int i = 1; i < _iLevel; i++)
        {
            value += gameConfig.weapon.lazer.dmgPerLevel + Mathf.Floor((i+1) /gameConfig.weapon.lazer.dmgPerTerm) * gameConfig.weapon.lazer.dmgTerm;
        }
        return value;
    }
    public static float ResizeDurTime(int _iLevel)
    {
        // Raises basicDurationTime by durTimeRisePerTerm for every durTimeTerm of the raw level,
        // then caps the result at 5.
        float value = gameConfig.weapon.lazer.basicDurationTime + _iLevel / gameConfig.weapon.lazer.durTimeTerm * gameConfig.weapon.lazer.durTimeRisePerTerm;

        if (value > 5f) value = 5f;
        return value;
    }
    public static float ResizeShotPerSecond(int _iLevel)
    {
        // Uses level-1, so level 1 gives basicNumPerSecond; the result is capped at 20.
        float value = gameConfig.weapon.lazer.basicNumPerSecond + (_iLevel - 1) / gameConfig.weapon.lazer.numTerm * gameConfig.weapon.lazer.numRisePerTerm;
        
        if (value > 20f) value = 20f;
        return value;
    }

    #endregion

    #region [void Dead()]
    /// <summary>
    /// Marks the weapon dead, parks it at Vector3.one and hands it back to the object pool.
    /// </summary>
    protected override void Dead()
    {
        m_WpInfo.m_isLive = false;
        transform.position = Vector3.one;
        gameGlobal.objectPool.deactiveObject(this.gameObject);
    }
    #endregion

    #region [void Shoot()]
    public void Shoot(Vector2 _startPos,  float _fDmg)
    {
        // Init runs first, so the position, beam size and hit box offset are reset before the
        // damage is stored.
        Init();
        m_WpInfo.m_fDmg = _fDmg;
        GameSound.inst.LazerFire();
        charge.SetActive(true);
        KAN2D_charge.ResetToBeginning();
        KAN2D_charge.Play(null);

        // The condition runs repeatedly. Each check snaps x to the shot position while keeping y.
        // It passes when the charge frame equals ceil(frames*0.7); for example, 10 frames give
        // frame 7.
        AppTools.conditionSatisfactionThenCallback(this, () => {
            transform.position = new Vector3(_startPos.x, transform.position.y, transform.position.z);
                if (KAN2D_charge.GIndex == Mathf.CeilToInt(KAN2D_charge.frames.Length * 0.7f))
                return true;
            return false;
        }
        , () =>
        {
            beam.SetActive(true);
            KAN2D_beam.ResetToBeginning();
            // When the beam animation ends it calls Dead, which ends the shot.
            KAN2D_beam.Play(Dead);
            gameGlobal.gameRes.EffectParent.transform.GetChild(1).GetComponent<Ef_Sprite>().Play(false, 15);

            // The ray length is the distance from the start y up to the stage's top, maxStagePosy.
            float _pos_fromCenterY = gameConfig.stage.maxStagePosy - _startPos.y;

            if (usePass)
            {
                ContactFilter2D filter = new ContactFilter2D();
                filter.useLayerMask = true;
                filter.useTriggers = true;
                // The filter keeps only colliders on the Object layer, triggers included.
                filter.layerMask = 1 << LayerMask.NameToLayer(gameGlobal.Layer_Object);

                // Collects up to 10 hits along the upward ray.
                RaycastHit2D[] _curResults = AppTools.RayHits2D(_startPos, Vector2.up, filter, 10, _pos_fromCenterY);
                RaycastHit2D target = new RaycastHit2D();

                // Counts hit results up to and including the first block whose life exceeds the
                // damage; the loop stops there.
                int _blockCount = 0;
                for (int i = 0; i < _curResults.Length; i++)
                {
                    if (_curResults[i].collider)
                    {
                        _blockCount += 1;
                        if (m_WpInfo.m_fDmg < _curResults[i].collider.GetComponent<B2_Block>().m_BlockInfo.m_fLife)
                        {
                            target = _curResults[i];
                            break;
                        }
                    }
                }

                // The beam height is the hit distance as a fraction of wholeStageSizeY times
                // maxSize; for example, distance 4, stage 8 and maxSize 20 give height 10.
                if (target.collider != null)
                {
                    //캐릭터부터 블럭까지 Beam Size 최적화
                    SPR_beam.size = new Vector2(1, (target.point.y - transform.position.y) / gameConfig.stage.wholeStageSizeY * gameConfig.weapon.lazer.maxSize);
                    SPR_beamFX.size = new Vector2(SPR_beamFX.size.x, SPR_beam.size.y + beamFX_plusYsize);
                    //Beam Hit Area 생성
                    m_BXC2D.offset = new Vector2(0, target.point.y - transform.position.y);
                    // The stopping block gets the touch particle.
                    useTouchParticle = true;

                    //충돌 체크 타깃들 피격 큐에 등록
                    for (int i = 0; i < _blockCount; i++)
                    {
                        // Every counted block, the stopping one included, gets this BoxCollider2D
                        // queued for hit handling.
                        _curResults[i].collider.GetComponent<B2_Block>().GQueueCollider.Enqueue(this.GetComponent<BoxCollider2D>());
                    }
                }
                else
                {
                    //캐릭터부터 블럭까지 Beam Size 최적화 
                    SPR_beam.size = new Vector2(1, gameConfig.weapon.lazer.maxSize);
                    SPR_beamFX.size = new Vector2(SPR_beamFX.size.x, SPR_beam.size.y + beamFX_plusYsize);
                    // No surviving block, so the beam is drawn at full maxSize. The hit box offset
                    // keeps the zero set by Init.
                    useTouchParticle = false;

                    //충돌 체크 타깃들 피격 큐에 등록
                    for (int i = 0; i < _blockCount; i++)
                    {
                        // Only live B2_Block hits get the collider queued.
                        if (_curResults[i].collider.GetComponent<B2_Block>()
                            && _curResults[i].collider.GetComponent<B2_Block>().m_BlockInfo.m_isLive)
                        {
                            _curResults[i].collider.GetComponent<B2_Block>().GQueueCollider.Enqueue(this.GetComponent<BoxCollider2D>());
                        }
                    }
                }
            }
            else
            {
                //PASS 없는 일반 빔
                RaycastHit2D result = AppTools.RayHit2D(_startPos, Vector2.up, _pos_fromCenterY, 1 << LayerMask.NameToLayer(gameGlobal.Layer_Object));

                // A plain beam stops at the first Object-layer hit and queues nothing; only its
                // size and hit box offset change.
                if (result.collider != null)
                {
                    //캐릭터부터 블럭까지 Beam Size 최적화
                    SPR_beam.size = new Vector2(1, (result.point.y - transform.position.y) / gameConfig.stage.wholeStageSizeY * gameConfig.weapon.lazer.maxSize);
                    SPR_beamFX.size = new Vector2(SPR_beamFX.size.x, SPR_beam.size.y + beamFX_plusYsize);
                    //Beam Hit Area 생성
                    m_BXC2D.offset = new Vector2(0, result.point.y - transform.position.y);
                }
                else
                {
                    //캐릭터부터 블럭까지 Beam Size 최적화
                    SPR_beam.size = new Vector2(1, gameConfig.weapon.lazer.maxSize);
                    SPR_beamFX.size = new Vector2(SPR_beamFX.size.x, SPR_beam.size.y + beamFX_plusYsize);
                }
            }
        });
    }
    #endregion

    #region [void OnTriggerEnter2D(Collider2D _col)]
    /// <summary>
    /// The empty override keeps the base trigger handling from running; hits go through the block
    /// queues filled in Shoot.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
    }
    #endregion

}
