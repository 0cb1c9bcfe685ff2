/*
 * A pooled canon weapon driven by its sprite animation. Shoot resets the info, stores the damage,
 * restarts the animation with Dead as its end callback, disables the hit box and starts a
 * per-frame coroutine. The coroutine turns the hit box on at colliStartIndex. While the current
 * stage differs from the reach stage, it loops the animation from repeatSectionEnd back to
 * repeatSectionStart. Once they match, it disables the box and stops looping, so the animation
 * runs out and calls Dead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UltimateCanon : Weapon
{
    public GameObject canon;
    public int colliStartIndex;
    public int colliEndIndex;

    public int repeatSectionStart;
    public int repeatSectionEnd;


    private Mibenia2DSpriteAnimation KAN2D_Canon;

    /// <summary>
    /// Must be assigned before the canon animation ends, because Dead invokes it directly.
    /// </summary>
    public Action Ac_DieCallFunc;

    #region GameFlowDelegator
    /// <summary>
    /// Hooks Dead to goToShop while enabled and unhooks it when disabled.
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
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void Awake()
    {
        base.Awake();
        if (canon.GetComponent<Mibenia2DSpriteAnimation>()) KAN2D_Canon = canon.GetComponent<Mibenia2DSpriteAnimation>();
        // Registers this instance with the weapon manager under WeaponType.CANON.
        gameGlobal.weaponManager.Push(WeaponType.CANON, this);
    }

    protected override void Init()
    {
        m_WpInfo.m_Type = WeaponType.CANON;
        m_WpInfo.m_vDir = Vector2.one;
        m_WpInfo.m_fSpeed = 0f;
        m_WpInfo.m_fAccell = 0f;
        m_WpInfo.m_isLive = true;
    }

    #endregion

    #region [void Dead()]
    /// <summary>
    /// Marks the canon dead, parks it at the origin, notifies the owner and deactivates it;
    /// deactivation also stops the running coroutine.
    /// </summary>
    protected override void Dead()
    {
        m_WpInfo.m_isLive = false;
        transform.position = Vector3.zero;
        Ac_DieCallFunc();
        gameObject.SetActive(false);
    }
    #endregion

    #region [void OnTriggerEnter2D(Collider2D _col), void OnTriggerStay2D(Collider2D _col)]
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
    }
    #endregion

    #region public void Shoot(Vector2 _startPos, float _fDmg) {...}
    /// <summary>
    /// 원텀 캐논 발사
    /// </summary>
    /// <param name="_startPos">캐논이 발사될 위치</param>
    /// <param name="_fDmg"></param>
    public void Shoot(Vector2 _startPos, float _fDmg)
    {
        Init();
        m_WpInfo.m_fDmg = _fDmg;
        KAN2D_Canon.ResetToBeginning();
        KAN2D_Canon.Play(Dead);
        // The hit box stays off until the animation reaches colliStartIndex.
        m_BXC2D.enabled = false;
        StartCoroutine(_test());

        // The canon is placed 0.05 left of and 1.3 below the start position.
        transform.position = new Vector3(_startPos.x - 0.05f, _startPos.y - 1.3f, transform.position.z);
    }
    #endregion

    /// <summary>
    /// Runs once per frame until the object is deactivated.
    /// </summary>
    IEnumerator _test()
    {
        GameSound.inst.ultimateCanonStart();
        bool _isIngSoundCheck = false;
        while (true)
        {
            if (KAN2D_Canon.GIndex == this.colliStartIndex)
            {
                m_BXC2D.enabled = true;
            }

            // Checked every frame. When the stages match, the box is turned off and the loop jump
            // is skipped, so the animation can play through to its end.
            if (gameData.userData.curStage == gameData.userData.reachStage)
            {
                GameSound.inst.ultimateCanonEnd();
                m_BXC2D.enabled = false;
            }
            else if (KAN2D_Canon.GIndex == this.repeatSectionEnd)
            {
                // The flag limits the looping sound to once per shot.
                if (!_isIngSoundCheck)
                {
                    GameSound.inst.ultimateCanonIng();
                    _isIngSoundCheck = true;
                }
                // Jumping back to repeatSectionStart keeps the animation cycling within the repeat
                // section.
                KAN2D_Canon.SIndex = this.repeatSectionStart;
            }

            yield return null;

        }
    }
}
