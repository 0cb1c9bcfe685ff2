/*
 * Spawns the player's weapons from pooled objects and tracks live weapons by type. On stagePlay a
 * minigun coroutine fires until onPlayerDead stops it. CreateTypeWeapon starts a timed machine
 * gun, rocket or laser coroutine, or fires the canon. Push and Pop keep five per-type lists, and
 * Update calls Ac_Die on each active weapon whose info reports it is no longer live. Awake also
 * answers the canonWarning query.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class WeaponManager : MonoBehaviour {
        /// <summary>
        /// The outer list is indexed by (int)Weapon.WeaponType and holds five lists, so type values
        /// must fall in 0..4.
        /// </summary>
        private List<List<Weapon>> m_Weapons;
        /// <summary>
        /// The running minigun coroutine is kept so onPlayerDead can stop it.
        /// </summary>
        private IEnumerator CRT_MinigunShot;



    [Header("Rocket")]

    public float Roc_waitThenLookTargetTime;
    public float Roc_FirstforcePower;
    public float Roc_forcePower;
    public float Roc_degreePower;
    public bool Roc_useFXtrail;
    public float Roc_FXtrailTime;
    public RocShootType Roc_ShootType;
	public enum RocShootType
	{
        ONEC,
		END
	}
    public RocDirType Roc_PosDirType;
    public enum RocDirType
    {
        TYPE1,
        TYPE2,
        END
    }

    [Header("Canon")]

    public GameObject Canon_prefab;
    GameObject CanonObject;

    [Header("Gun")]

    public float m_gunSpeed;

    void Awake()
    {
        gameGlobal.weaponManager = this;
        m_Weapons = new List<List<Weapon>>(5);
        for (int i = 0; i < 5; ++i)
            m_Weapons.Add(new List<Weapon>());

        // The warning shows when reachStage is within warningStageSpace of curStage. For example,
        // reach 40, current 38 and space 3 give 2 <= 3, which is true.
        uiReact.canonWarning += () => {
            if (gameData.userData.reachStage - gameData.userData.curStage <= gameConfig.weapon.canon.warningStageSpace)
            {
                return true;
            }
            return false;
        };
        // Start runs only after this object is activated, so the stagePlay and onPlayerDead
        // handlers are added at that point.
        gameObject.SetActive(false);
    }

    void Start() {
        gameFlow.stagePlay += () => {
            // The damage is read from userData when the stage starts, so later damage changes
            // apply from the next stagePlay.
            CRT_MinigunShot = CRT_CreateMinigun(gameConfig.weapon.minigun.shotTime, gameData.userData.dmgMinigun);
            StartCoroutine(CRT_MinigunShot);
        };

        gameFlow.onPlayerDead += () =>
        {
            if (CRT_MinigunShot != null)
            {
                StopCoroutine(CRT_MinigunShot);
                CRT_MinigunShot = null;
            }
        };
    }

    public void Push(Weapon.WeaponType _Type, Weapon _Wp)
    {
        // A null weapon is ignored, and removing one that is not in the list leaves the list
        // unchanged.
        if (_Wp != null)
            m_Weapons[(int)_Type].Add(_Wp);
    }
    public void Pop(Weapon.WeaponType _Type, Weapon _Wp)
    {
        if ( _Wp != null )
         m_Weapons[(int)_Type].Remove(_Wp);
    }
    void CreatMinigun(float _fDmg)
    {
        // x is random between shotDirMin and shotDirMax, with y fixed at 1 before normalizing. x 0
        // fires straight up; x 1 fires at 45 degrees.
        Vector2 _vDir = new Vector2(UnityEngine.Random.Range(gameConfig.weapon.minigun.shotDirMin, gameConfig.weapon.minigun.shotDirMax), 1);
        _vDir = _vDir.normalized;

        GameObject Go_Bullet = gameGlobal.objectPool.getObject(gameGlobal.gameRes.WP_Minigun, Vector3.one, true);
        Go_Bullet.GetComponent<Bullet>().Shoot(_vDir, gameConfig.weapon.minigun.speed, _fDmg);
    }

    IEnumerator CRT_CreateMinigun(float _oneShotTime, float _fDmg)
    {
        // The first bullet is fired before the first wait. The loop only ends when the coroutine
        // is stopped from outside.
        while (true)
        {
            CreatMinigun(_fDmg);
            yield return new WaitForSeconds(_oneShotTime);
        }
    }

    public static void CreateRocket(GameObject _target, Vector3 _startPos, Vector2 _vDir, float _fDmg)
    {
        GameObject _goWeapon = gameGlobal.objectPool.getObject(gameGlobal.gameRes.WP_Rocket, Vector3.one, true);
        _goWeapon.GetComponent<Rocket>().Shoot(_vDir, _target, 0f, _startPos, _fDmg);
    }

    IEnumerator CRT_CreateRocket(float _totalShootTime, float _fDmg,float _rocketShootTerm)
    {
        // Targets come from a snapshot of live blocks taken at the start. The random index needs
        // at least one live block.
        List<B2_Block> _blocks = gameGlobal.blockManager.GetCurrentLiveBlocks();

        float _curTime = 0f;
        switch (Roc_ShootType)
        {
            case RocShootType.ONEC:
                {
                    int i = 0;
                    while (_curTime<= _totalShootTime)
                    {
                        GameObject _Target = _blocks[Random.Range(0, _blocks.Count)].gameObject;

                        Vector2 _vDir;

                        // This random diagonal is kept only if Roc_PosDirType matches neither case
                        // below, since both cases overwrite _vDir.
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            Vector2 _onUnitCircle = new Vector2(UnityEngine.Random.Range(-1f, -0.2f), 1f);
                            _vDir = _onUnitCircle.normalized;
                        }
                        else
                        {
                            Vector2 _onUnitCircle = new Vector2(UnityEngine.Random.Range(1f, 0.2f), 1f);
                            _vDir = _onUnitCircle.normalized;
                        }


                                        float _posX = gameGlobal.player.transform.position.x;

                                        switch (Roc_PosDirType)
                                        {
                                            case (RocDirType.TYPE1):
                                                // TYPE1 spreads rockets over five lanes across the
                                                // collider width, from the left edge in steps of
                                                // width/4. With width 2 the offsets are -1, -0.5, 0,
                                                // 0.5 and 1, and every rocket fires straight up.
                                                float _XtypePerSec = gameGlobal.player.m_PlayerInfo.m_fCollWidth * 0.25f;
                                                _posX = gameGlobal.player.transform.position.x - ( gameGlobal.player.m_PlayerInfo.m_fCollWidth * 0.5f );
                                                _posX += _XtypePerSec*(i%5);

                                                Vector2 _onUnitCircle_1 = new Vector2(0, 1f);
                                                _vDir = _onUnitCircle_1.normalized;

                                                break;
                                            case (RocDirType.TYPE2):
                                                // TYPE2 alternates between launching from the left
                                                // edge heading left and from the right edge heading
                                                // right.
                                                float _XtypePerSec2 = gameGlobal.player.m_PlayerInfo.m_fCollWidth ;
                                                _posX = gameGlobal.player.transform.position.x - (gameGlobal.player.m_PlayerInfo.m_fCollWidth * 0.5f);
                                                _posX += _XtypePerSec2 * (i%2);

                                                if (i % 2 == 0)
                                                {
                                                    Vector2 _onUnitCircle_2 = new Vector2(-1f, 0f);
                                                    _vDir = _onUnitCircle_2.normalized;
                                                }
                                                else
                                                {
                                                    Vector2 _onUnitCircle_2 = new Vector2(1f, 0f);
                                                    _vDir = _onUnitCircle_2.normalized;
                                                }
                                                break;
                                        }

                                        // Rockets spawn two collider heights above the player.
                                        Vector3 _startPos = new Vector3(_posX, gameGlobal.player.transform.position.y + gameGlobal.player.m_PlayerInfo.m_fCollHeight*2f, gameGlobal.player.transform.position.z);

                        CreateRocket( _Target, _startPos, _vDir, _fDmg );

                        i++;
                        yield return new WaitForSeconds(_rocketShootTerm);
                        // Each pass adds the shot term plus one frame. With total 1 and term 0.3
                        // the shots land near 0, 0.3, 0.6 and 0.9, so about four rockets, before
                        // the sum passes 1.
                        _curTime = _curTime + _rocketShootTerm + Time.deltaTime;
                    } // while
                }
                break;
        }

    }

    void CreateMachineGun(float _fDmg)
    {
        Vector2 _vDir = new Vector2(UnityEngine.Random.Range(gameConfig.weapon.machine.shotDirMin, gameConfig.weapon.machine.shotDirMax), 1);
        _vDir = _vDir.normalized;

        GameObject Go_Bullet = gameGlobal.objectPool.getObject( gameGlobal.gameRes.WP_Machinegun, Vector3.one, true);
		Go_Bullet.GetComponent<Bullet>().Shoot(_vDir, gameConfig.weapon.machine.speed, _fDmg);
	}

	IEnumerator CRT_CreateMachinegun( float _oneShotTime, float _durationTime, float _fDmg)
	{
		float _totalTime = 0f;
		while (true)
		{
			// The shot time is added before the check, so with exact sums the coroutine fires
			// floor(duration / interval) shots: interval 0.25 and duration 1 give four.
			_totalTime += _oneShotTime;
			if (_totalTime > _durationTime)
				break;

			CreateMachineGun(_fDmg);
			yield return new WaitForSeconds(_oneShotTime);
		}
	}

	void CreateLazer(float _fDmg)
	{
		GameObject _weapon = gameGlobal.objectPool.getObject(gameGlobal.gameRes.WP_LaserBeam, Vector3.one, true);
        _weapon.GetComponent<Lazer>().Shoot(new Vector2(gameGlobal.player.transform.position.x, gameGlobal.player.transform.position.y), _fDmg);
	}

	IEnumerator CRT_CreateLazer(float _oneShotTime, float _durationTime, float _fDmg)
	{
		float _totalTime = 0f;
		while (true)
		{
			_totalTime += _oneShotTime;
			if (_totalTime > _durationTime)
				break;

			CreateLazer(_fDmg);
			yield return new WaitForSeconds(_oneShotTime);
		}
	}

    void CreateUltimateCanon(float _fDmg)
    {
        // The canon is created once under this manager and reused. Each shot replaces the die
        // callback, which casts gameMod to B2_30Mod_Main to set m_isIntroEnd.
        if (CanonObject == null)
            CanonObject = Instantiate(Canon_prefab, transform);
        CanonObject.SetActive(true);

        CanonObject.GetComponent<UltimateCanon>().Ac_DieCallFunc = () => {
            ( gameGlobal.gameMod as B2_30Mod_Main ).m_isIntroEnd = true;
        };
        CanonObject.GetComponent<UltimateCanon>().Shoot(new Vector2(gameGlobal.player.transform.position.x, gameGlobal.player.transform.position.y), _fDmg);
    }

    public void CreateTypeWeapon( Item.ItemType _type, float _fDmg, float _durTime, float _shotPerSecond , float _rocketShootTerm = 0)
    {
        switch (_type)
        {
            case Item.ItemType.MACHINEGUN:
                // Shots per second become the interval, so 4 gives 0.25 seconds.
                StartCoroutine(CRT_CreateMachinegun(1f/_shotPerSecond, _durTime, _fDmg));
                break;
            case Item.ItemType.ROCKET:
                    // Rockets ignore _durTime and _shotPerSecond. They run for the configured
                    // totalShootTime, and the default term of 0 waits zero seconds between shots.
                    StartCoroutine(CRT_CreateRocket( gameConfig.weapon.rocket.totalShootTime, _fDmg, _rocketShootTerm));
                break;
            case Item.ItemType.RAZER:
                StartCoroutine(CRT_CreateLazer( 1f/_shotPerSecond, _durTime, _fDmg));
                break;
            case Item.ItemType.CANON:
                CreateUltimateCanon(_fDmg);
                break;

        }
    }

    

    void Update()
    {
        for ( int i =0; i<m_Weapons.Count ; ++i)
        {
            // Each frame, any active weapon whose info says it is no longer live is told to die;
            // inactive entries are skipped.
            for ( int j = 0;  j<m_Weapons[i].Count; ++j)
            {
                if ( m_Weapons[i][j].gameObject.activeSelf )
                {
                    if ( m_Weapons[i][j].GWeaponInfo.m_isLive == false)
                    {
                        m_Weapons[i][j].Ac_Die();
                    }
                }
            }
        }
    }
}
