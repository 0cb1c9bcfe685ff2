/*
 * A homing rocket weapon that registers itself with the weapon manager on Awake and is launched
 * through Shoot, which resets its info, places it, stores the target and starts a coroutine. Each
 * physics step the coroutine pushes the rigidbody along its up axis. After a fixed wait it turns
 * the rocket toward the target, keeps a flare effect trailing behind, and spawns trail puffs at
 * intervals. Dead returns the flare and the rocket to the object pool, and entering the shop also
 * triggers it. Static helpers derive damage, fire interval and rocket count from a level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

//=================================================================================================================
//
//  Rocket.cs
//
//=================================================================================================================

public class Rocket : Weapon
{
    //*  Public Variables
    public GameObject m_GoTarget;
    GameObject m_FXflare;


    protected override void registerGameFlowDelegator(bool _isEnalbe)
    {
        base.registerGameFlowDelegator(_isEnalbe);

        if (_isEnalbe)
        {
            // Entering the shop sends every subscribed rocket back to the pool, so none stays in
            // flight across the shop screen.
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

    //*  Awake에서 Set 한다.
    protected override void Awake()
    {
        base.Awake();
        // Registering under ROCKET is how the manager later finds this instance.
        gameGlobal.weaponManager.Push(Weapon.WeaponType.ROCKET, this);
    }

    /// <summary>
    /// Shoot calls this on every launch, so a reused rocket starts from zero speed and acceleration
    /// before SetMoveSpeed applies the real value.
    /// </summary>
    protected override void Init()
    {
        m_WpInfo.m_Type = WeaponType.ROCKET;
        m_WpInfo.m_vDir = Vector2.one;

        // 초당 스피드
        m_WpInfo.m_fSpeed = 0f;

        // 초당 가속
        m_WpInfo.m_fAccell = 0f;
        
        m_WpInfo.m_isLive = true;
    }

    /// <summary>
    /// Each level above 1 adds dmgPerLevel plus a bonus of floor((i + 1) / dmgPerTerm) terms. With
    /// dmgPerTerm 2, level 3 gives basicDMG + 2·dmgPerLevel + 2·dmgTerm. Levels of 1 or less return
    /// basicDMG.
    /// </summary>
    public static float ResizeDmg(int _iLevel) {
        float _fDmg = gameConfig.weapon.rocket.basicDMG;

        for (int i = 1; i < _iLevel; ++i) {
            _fDmg += gameConfig.weapon.rocket.dmgPerLevel + Mathf.Floor((i + 1) / gameConfig.weapon.rocket.dmgPerTerm) * gameConfig.weapon.rocket.dmgTerm;
        }
        return _fDmg;
    }

    /// <summary>
    /// Divides the numerator by the same count that ResizeTotalCount returns, so more rockets per
    /// volley means a shorter gap between them.
    /// </summary>
    public static float ResizeShootTerm(int _iLevel) {
        float _fShootTerm = gameConfig.weapon.rocket.rocketShootTermMumerator / (gameConfig.weapon.rocket.basicShootCount + ((_iLevel - 1) * gameConfig.weapon.rocket.shootCountRiseTerm));
        return _fShootTerm;
    }

    /// <summary>
    /// Linear in level. For example, level 4 gives basicShootCount + 3·shootCountRiseTerm.
    /// </summary>
    public static int ResizeTotalCount(int _iLevel) {
        int _iBullTotalCount = gameConfig.weapon.rocket.basicShootCount + (_iLevel - 1) * gameConfig.weapon.rocket.shootCountRiseTerm;
        return _iBullTotalCount;
    }

    protected override void Dead()
    {
        m_WpInfo.m_isLive = false;

        //* Pool Return
        transform.position = Vector3.one;
        // The flare is released and cleared here. The coroutine's null check then stops it from
        // moving a pooled effect.
        gameGlobal.objectPool.deactiveObject(m_FXflare);
        m_FXflare = null;
        gameGlobal.objectPool.deactiveObject(this.gameObject);
    }

    public void Shoot(Vector2 _vDir, GameObject _Target, float _fMoveSpeed, Vector3 _startPos , float _fDmg) {

        // Init runs first so that the values set after it are not overwritten.
        Init();
        
        //*  Dmg Value Regist
        m_WpInfo.m_fDmg = _fDmg;

        //* 스타트 지점 찍어주기
        transform.position = _startPos;

        //* 타겟 추가
        m_GoTarget = _Target;

        //* 방향 Set
        SetDir(_vDir);

        //* 스피드 Set
        SetMoveSpeed(_fMoveSpeed);

        //* Sound Effect
        GameSound.inst.MissileFire();
        
        //* 코루틴 구동
        StartCoroutine(CRT_AddForce());
    }

    IEnumerator CRT_AddForce() {

        float _fFxTime = 0f;
        float _deltaDegree = 0f;

        //* 타겟 지점으로 향하는 각도를 구할 값
        float _waitLookTarget = 0f;

        //* 타겟을 바라보기 전에는 첫 힘 값을 준다.
        float _power = gameGlobal.weaponManager.Roc_FirstforcePower;

        //* FX 등록
        m_FXflare = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[6], new Vector3(transform.position.x, transform.position.y, 0f), true);
        
        //* FX flare 의 전체 Flare 중, 첫 파티클 시스템(본체 Particle)의 값을 받아, start Dealy를 없앤다.
        for (int i = 0; i < m_FXflare.transform.childCount; i++) {

            // Only the child named "p1" is changed. Its own delay is removed so the main flame
            // shows at once.
            if (m_FXflare.transform.GetChild(i).name == "p1") {
                ParticleSystem.MainModule _mainTimer = m_FXflare.transform.GetChild(i).GetComponent<ParticleSystem>().main;
                _mainTimer.startDelay = 0f;

                //* 첫 Particle의 자식 Particle의 냐람은 타이머와 같이 설정한다.
                for (int k = 0; k < m_FXflare.transform.GetChild(i).transform.childCount; k++) {
                    _mainTimer = m_FXflare.transform.GetChild(i).transform.GetChild(k).GetComponent<ParticleSystem>().main;
                    // The sub-particles of "p1" start after the same delay that gates homing, so
                    // they appear when steering begins.
                    _mainTimer.startDelay = gameGlobal.weaponManager.Roc_waitThenLookTargetTime;
                }
            }
        }

        //* 타겟이 존재하지 않는다면, Dead(Pool Return) 처리.
        if (m_GoTarget.activeSelf == false)
        {
            Dead();
        }

        //*  방향처리
        while (true) {

            //* 이펙트 시간 값
            _fFxTime += Time.deltaTime;
            _waitLookTarget += Time.deltaTime;
            
            if (_deltaDegree >= 1f) {
                _deltaDegree = 1f;
            }

            //* Target을 기다리기 전 까지
            if (_waitLookTarget >= gameGlobal.weaponManager.Roc_waitThenLookTargetTime) {

                //*힘 Set
                _power = gameGlobal.weaponManager.Roc_forcePower;

                //*  타겟을 추가하였을 경우
                //*  타겟으로의 방향을 각도로 구한다.
                //*  처리된 각도는 Diff를 통하여 공격개체의 각도를 적절하게 변화시킨다.
                if (m_GoTarget.activeSelf == true)
                {
                    // The blend factor ramps from 0 to 1 at Roc_degreePower per second. With a
                    // power of 2 it reaches full turn 0.5 s after homing starts.
                    _deltaDegree = Mathf.Min(_deltaDegree + Time.deltaTime * gameGlobal.weaponManager.Roc_degreePower, 1f);

                    Vector2 _vTargetDir = new Vector2(m_GoTarget.transform.position.x, m_GoTarget.transform.position.y) - new Vector2(transform.position.x, transform.position.y);
                    _vTargetDir = _vTargetDir.normalized;

                    // The angle is measured from up, in degrees, counter-clockwise positive. The
                    // rotation is set absolutely to angle × blend. A target straight to the left
                    // (90°) at blend 0.5 gives a rotation of 45°.
                    float _fAngle = Vector2.SignedAngle(Vector2.up, _vTargetDir);
                    m_Rigi2D.rotation = (_fAngle * _deltaDegree);
                }
            }

            //* 힘 처리
            m_Rigi2D.AddForce(transform.up * _power);

            //* 로켓 꼬리는 로켓의 현재 Velocity.normalized 값을 이용해 계산. 계산된 값을 발사체의 Height / 2 을 적용하여 로켓직경 기준 꼬리길이에 적시한다.
            if (m_FXflare != null)
            {
                // Puts the flare half the rocket's collider height behind it, opposite the
                // velocity. At zero velocity the normalized vector is zero and the flare sits on
                // the rocket.
                Vector2 _vFxRocketPos = new Vector2(transform.position.x, transform.position.y) - (m_Rigi2D.velocity.normalized * m_WpInfo.m_fCollHeight * 0.5f);
                m_FXflare.transform.position = new Vector3(_vFxRocketPos.x, _vFxRocketPos.y, transform.position.z);
            }

            //* 로켓 꼬리에 뿜뿜뿜 효과 잔상 생성.
            if (gameGlobal.weaponManager.Roc_useFXtrail && _fFxTime >= gameGlobal.weaponManager.Roc_FXtrailTime) {
                // The timer resets, so puffs spawn about every Roc_FXtrailTime seconds, but only
                // when Roc_useFXtrail is set.
                _fFxTime = 0f;
                gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[3], new Vector3(transform.position.x, transform.position.y, 0f), true);
            }

            // Resuming on fixed update keeps AddForce in step with the physics rate, not the frame
            // rate.
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Collision handling is left entirely to the base Weapon.
    /// </summary>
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
