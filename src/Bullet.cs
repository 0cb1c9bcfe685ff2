/*
 * A pooled projectile for the minigun and the machine gun. It registers with the weapon manager on
 * Awake, is reset and launched by Shoot, and goes back to the object pool on Dead, which also runs
 * when the shop opens. Static helpers compute level-based damage, machine gun duration and machine
 * gun fire rate from gameConfig values.
 */
using UnityEngine;

public class Bullet : Weapon
{
    protected override void registerGameFlowDelegator(bool _isEnalbe)
    {
        base.registerGameFlowDelegator(_isEnalbe);

        // Called with true to subscribe and false to unsubscribe; calling it with true twice
        // without a false in between would add Dead twice.
        if (_isEnalbe)
        {
            // 상점에 진입하면 무기가 사라짐.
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

    protected override void Awake()
    {
        base.Awake();
        // 게임 글로벌의 무기 매니져에 자신을 넣어줌
        gameGlobal.weaponManager.Push(m_WpInfo.m_Type, this);
        
    }

    protected override void Init()
    {
        // Starts at zero speed and acceleration; Shoot sets the real direction and speed
        // afterwards.
        m_WpInfo.m_vDir = Vector2.one;
        m_WpInfo.m_fSpeed = 0.0f;
        m_WpInfo.m_fAccell = 0.0f;
        m_WpInfo.m_isLive = true;

        // Places the bullet just above the player. Example: player y 0, player height 0.5 and
        // bullet height 0.2 give y 0.85.
        transform.position = new Vector3(
            gameGlobal.player.transform.position.x,
            gameGlobal.player.transform.position.y + gameGlobal.player.m_PlayerInfo.m_fCollHeight + m_WpInfo.m_fCollHeight + 0.15f,
            gameGlobal.player.transform.position.z
        );

    }
    /// <summary>
    /// 무기의 데미지를 단계에 따라 다르게 상승하게 넣어줌
    /// </summary>
    public static float ResizeDmg(Weapon.WeaponType _type, int _iLevel)
    {
        // Level 1 returns the base damage; weapon types other than these two return 0.
        float _fDmg = 0.0f;

        switch (_type)
        {
            case WeaponType.MINIGUN:
                _fDmg = gameConfig.weapon.minigun.basicDMG;

                // Each level above 1 adds dmgPerLevel, plus dmgTerm for every full dmgPerTerm in
                // i+1. Example: base 10, perLevel 2, perTerm 5, term 3 and level 6 give
                // 10+2+2+2+5+5 = 26.
                for (int i = 1; i < _iLevel; i++)
                {
                    _fDmg += gameConfig.weapon.minigun.dmgPerLevel + Mathf.Floor((i + 1) / gameConfig.weapon.minigun.dmgPerTerm) * gameConfig.weapon.minigun.dmgTerm;
                }
                break;

            case WeaponType.MACHINEGUN:
                _fDmg = gameConfig.weapon.machine.basicDMG;

                for (int i = 1; i < _iLevel; i++)
                {
                    _fDmg += gameConfig.weapon.machine.dmgPerLevel + Mathf.Floor((i + 1) / gameConfig.weapon.machine.dmgPerTerm) * gameConfig.weapon.machine.dmgTerm;
                }
                break;
        }
        return _fDmg;
    }

    /// <summary>
    /// 머신건 지속시간 처리
    /// </summary>
    public static float ResizeMachineDurTime(int _iLevel)
    {
        // Capped at 5 seconds. Example: base 2, term 3, rise 0.5 and level 6 give 2 + 2*0.5 = 3.
        float _fTime = gameConfig.weapon.machine.basicDurationTime + (_iLevel / gameConfig.weapon.machine.durTimeTerm) * gameConfig.weapon.machine.durTimeRisePerTerm;
        if (_fTime > 5.0f)
            _fTime = 5.0f;
        return _fTime;
    }
    /// <summary>
    /// 머신건 초당 탄알 개수 처리
    /// </summary>
    public static float ResizeMachineShotPerSecond(int _iLevel)
    {
        // Level 1 gives the base rate; the result is capped at 30 per second.
        float _fNumPerSecond = gameConfig.weapon.machine.basicNumPerSecond + ((_iLevel - 1) / gameConfig.weapon.machine.numTerm) * gameConfig.weapon.machine.numRisePerTerm;
        if (_fNumPerSecond > 30.0f)
            _fNumPerSecond = 30.0f;
        return _fNumPerSecond;
    }

    protected override void Dead()
    {
        m_WpInfo.m_isLive = false;
        // Moves the bullet to (1,1,1) before handing it back to the pool.
        transform.position = Vector3.one;
        gameGlobal.objectPool.deactiveObject(gameObject);
    }

    public void Shoot(Vector2 _vDir, float _fMoveSpeed, float _fDmg)
    {
        // Init runs first so the position and speed are reset before the new direction and speed
        // are set; for weapon types other than these two, m_fDmg keeps its old value.
        Init();

        switch (m_WpInfo.m_Type)
        {
            case WeaponType.MINIGUN:
                m_WpInfo.m_fDmg = _fDmg;
                break;
            case WeaponType.MACHINEGUN:
                m_WpInfo.m_fDmg = _fDmg;
                break;
        }

        SetDir(_vDir);

        SetMoveSpeed(_fMoveSpeed);

        // 발사 소리 처리
        if (m_WpInfo.m_Type == WeaponType.MINIGUN)
        {
            GameSound.inst.MinigunFire();
        }
        else if (m_WpInfo.m_Type == WeaponType.MACHINEGUN)
        {
            GameSound.inst.RandomShotFire();
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

}
