/*
 * Base component for a breakable block, driven from outside through two delegate chains. Start
 * records the block's local origin, fills BlockDie and BlockColli, and registers the block with
 * the block manager under its stage number. Init, run each time a pooled block is reused,
 * recomputes score and max life from stage and loop count and resets live state. While m_isPhysics
 * is set, triggers from a Ball or Weapon are queued for other code to drain. Invoking BlockColli
 * shakes the block and applies damage, and BlockDie hides it, plays effects and pays its score.
 * ItemDropIng rolls for at most one unlocked item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class B2_Block : MonoBehaviour
{
    public enum BlockType
    {
        Normal,
        Boss_Built,

        Boss_Big,
        Animated_1
    }

    [Serializable]
    public struct BlockInfo
    {
        public BlockType      m_Type;
        public float          m_fMaxLife;
        public int            m_iAppearStage;   //在第幾集登場
        public Sprite[]       m_DmgSprite;      //0 滿血 1 死亡
        public float          m_fCollWidth;
        public float          m_fCollHeight;
        public float          m_fLife;
        [System.NonSerialized]
        public int            m_iCurSprite;
        public Vector3        m_vOriPos;
        public ulong           m_Score;
        
        public bool m_isLive;
    }

    [SerializeField]
    private bool m_isPhysics = false;
    public BlockInfo m_BlockInfo = new BlockInfo();
    protected Coroutine mCRTShake;
    protected Queue<Collider2D> m_QueueCollider;

    public Action BlockDie;
    public Action BlockColli;

    public bool IsPhysics { get => m_isPhysics; set => m_isPhysics = value; }
    public Coroutine MCRTShake { get => mCRTShake; set => mCRTShake = value; }
    public Queue<Collider2D> GQueueCollider { get => m_QueueCollider; }

    protected virtual void Awake()
    {
    }
    protected virtual void Start()
    {
        // The queue is created here and Init clears it, so Start must have run before the first
        // Init.
        m_QueueCollider  = new Queue<Collider2D>();
        // The local position; every shake and reset restores this point.
        m_BlockInfo.m_vOriPos = transform.localPosition;

        registerGameFlowDelegator();

        // The stage number comes from the nearest Stage parent; without one, the serialized value
        // is kept.
        if (gameObject.GetComponentInParent<Stage>())
            m_BlockInfo.m_iAppearStage = gameObject.GetComponentInParent<Stage>().m_iStageNum;

        if(gameGlobal.blockManager!=null)
            gameGlobal.blockManager.PushBlock(m_BlockInfo.m_iAppearStage, this);
    }
    
    /// <summary>
    /// 區塊的分數修正
    /// </summary>
    public static ulong ResizeBlockScore(B2_Block.BlockType _type, int _stage)
    {
        // The score starts at 3 and grows once for each earlier stage that is not a multiple of
        // StageBossUnit. With costMulti 2, costPlus 1 and _stage 3, it goes 3 -> 7 -> 15.
        ulong _blockScore = 3;
        // Boss_Built and Animated_1 fall through with the base score of 3 unchanged.
        switch (_type)
        {
            case BlockType.Normal:
                for (int _loofRecoderTime = 1; _loofRecoderTime < _stage; _loofRecoderTime++)
                {
                    if (_loofRecoderTime % gameConfig.stage.StageBossUnit != 0)
                    {
                        _blockScore = (ulong)Mathf.Round((float)_blockScore * gameConfig.stage.costMulti + gameConfig.stage.costPlus);
                    }
                }
                break;
            case BlockType.Boss_Built:

                break;
            case BlockType.Boss_Big:
                for (int _loofRecoderTime = 1; _loofRecoderTime < _stage; _loofRecoderTime++)
                {
                    if (_loofRecoderTime % gameConfig.stage.StageBossUnit != 0)
                    {
                        _blockScore = (ulong)Mathf.Round((float)_blockScore * gameConfig.stage.costMulti + gameConfig.stage.costPlus);
                    }
                }
                // Boss_Big uses the Normal growth and then pays twenty times that amount.
                _blockScore *= 20; 
                break;
        }

        return _blockScore;
    }
    // ====================================================================
    //填入區塊以及所需要用到的action 回收 移除動作相關的Action
    protected virtual void registerGameFlowDelegator()
    {
        // Dead is added first, so it restores the origin and deactivates the block before the
        // effect handler reads transform.position.
        BlockDie += Dead;
        BlockDie += () => { //移除這個區塊

            GameSound.inst.BlockDestroy();
            Vector3 _vPos = this.transform.position;
            BlocksManager.Create_FxBlockBreak(new Vector2(_vPos.x, this.transform.position.y));
        };
        BlockDie += () => {
            if(((B2_30Mod_Main)gameGlobal.gameMod).m_isPlaying) // 如果已經死亡了的話，不能再繼續造成影響。
            {
                // The check compares against the headroom left before ulong.MaxValue, so the coin
                // total clamps at the maximum instead of wrapping around.
                if (m_BlockInfo.m_Score > ulong.MaxValue - gameData.coinDt.getCoin)
                {
                    gameData.coinDt.getCoin = ulong.MaxValue;
                }
                else
                    gameData.coinDt.getCoin += m_BlockInfo.m_Score;

                uiReact.renewalScore();
            }
        };
        //關於碰撞的事件
        OrderlyDelegate.AddOrderDelegate(ref BlockColli, ShakingBlockCoroutines, 0);
        // AttackedDamage is empty in this class, so a hit only shakes the block unless a subclass
        // overrides it.
        OrderlyDelegate.AddOrderDelegate(ref BlockColli, AttackedDamage, 2);
    }

    //掉 道具判定
    public void ItemDropIng()
    {
        // The shared m_isDropItem flag blocks every drop for 3 seconds after any block drops an
        // item.
        if (gameGlobal.blockManager.m_isDropItem == true)
        {
            float _rocketProbability = 0;
            float _machineGunProbabiltiy = 0;
            float _lazerProbability = 0;

            if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) != 0)
            {
                // The chance is max life divided by the damage of the first main ball, scaled and
                // offset by config, then capped. This expects at least one ball in list 0.
                _rocketProbability = (m_BlockInfo.m_fMaxLife / gameGlobal.ballManager.GBalls[0][0].GSBallInfo.m_fDMG) * gameConfig.item.dropRevieMulti + gameConfig.item.dropReviePlus;
                if(_rocketProbability > gameConfig.item.rocketMaxDropProbability)
                {
                    _rocketProbability = gameConfig.item.rocketMaxDropProbability;
                }
                // Random.Range with int bounds returns 1 to 99, so a chance of 0.25 becomes 25 and
                // succeeds on 25 of 99 values.
                if (UnityEngine.Random.Range(1, 100) <= (int)(_rocketProbability*100))
                {
                    gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Rocket, new Vector3(transform.position.x, transform.position.y, 0), true);
                    // Returning here limits each call to one item; the callback reopens drops
                    // after 3 seconds.
                    gameGlobal.blockManager.m_isDropItem = false;
                    AppTools.waitThenCallback(gameGlobal.ballManager, 3.0f, () => {
                        gameGlobal.blockManager.m_isDropItem = true;
                    });
                    return;
                }
            }


            if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) != 0)
            {
                // The factor (1 - rocket chance) lowers this chance as the rocket chance rises. If
                // rockets are locked, the rocket chance stays 0 and the factor is 1.
                _machineGunProbabiltiy = (1 - _rocketProbability) * (m_BlockInfo.m_fMaxLife / gameGlobal.ballManager.GBalls[0][0].GSBallInfo.m_fDMG) * gameConfig.item.dropRevieMulti + gameConfig.item.dropReviePlus;
                if (_machineGunProbabiltiy > gameConfig.item.machineMaxDropProbability)
                {
                    _machineGunProbabiltiy = gameConfig.item.machineMaxDropProbability;
                }
                if (UnityEngine.Random.Range(1, 100) <= (int)(_machineGunProbabiltiy * 100))
                {
                    gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Machinegun, new Vector3(transform.position.x, transform.position.y, 0), true);
                    gameGlobal.blockManager.m_isDropItem = false;
                    AppTools.waitThenCallback(gameGlobal.ballManager, 3.0f, () => {
                        gameGlobal.blockManager.m_isDropItem = true;
                    });
                    return;
                }
            }


            if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) != 0)
            {
                // Both earlier chances lower this one in the same way.
                _lazerProbability = (1 - _rocketProbability) * (1-_machineGunProbabiltiy) * (m_BlockInfo.m_fMaxLife / gameGlobal.ballManager.GBalls[0][0].GSBallInfo.m_fDMG) * gameConfig.item.dropRevieMulti + gameConfig.item.dropReviePlus;
                if (_lazerProbability > gameConfig.item.lazerMaxDropProbability)
                {
                    _lazerProbability = gameConfig.item.lazerMaxDropProbability;
                }
                if (UnityEngine.Random.Range(1, 100) <= (int)(_lazerProbability * 100))
                {
                    gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Razer, new Vector3(transform.position.x, transform.position.y, 0), true);
                    gameGlobal.blockManager.m_isDropItem = false;
                    AppTools.waitThenCallback(gameGlobal.ballManager, 3.0f, () => {
                        gameGlobal.blockManager.m_isDropItem = true;
                    });
                    return;
                }
            }
            
        }
    }

    public virtual void Init()    //   - 當物件被使用時
    {
        m_QueueCollider.Clear();
        // The effective stage adds the full-loop offset, so stage 3 on loop 1 with FinalStage 30
        // scores as stage 33.
        m_BlockInfo.m_Score = B2_Block.ResizeBlockScore(m_BlockInfo.m_Type, m_BlockInfo.m_iAppearStage + gameData.userData.curloofStageCount * gameConfig.stage.FinalStage);
        m_BlockInfo.m_fMaxLife = gameConfig.block.basicHP;
        // This sums, for each stage from 2 up to the effective stage inclusive and skipping
        // multiples of 5, hpPerStage plus floor(stage / hpTerm) * hpPerTerm. For example, stage 3
        // with hpTerm 10 adds 2 * hpPerStage.
        for (int _loofRecoderTime = 2; _loofRecoderTime < m_BlockInfo.m_iAppearStage + 1 + gameConfig.stage.FinalStage * gameData.userData.curloofStageCount; _loofRecoderTime++)
        {
            if (_loofRecoderTime % 5 != 0)
                m_BlockInfo.m_fMaxLife += (gameConfig.block.hpPerStage + Mathf.Floor(_loofRecoderTime / gameConfig.block.hpTerm) * gameConfig.block.hpPerTerm);
        }
        // The tenfold boost tests the appear stage alone, not the loop-adjusted stage.
        if (m_BlockInfo.m_iAppearStage % 5 == 0)
            m_BlockInfo.m_fMaxLife = m_BlockInfo.m_fMaxLife * 10;
        
        
        gameObject.SetActive(true);

        m_BlockInfo.m_isLive = true;
        m_BlockInfo.m_fLife = m_BlockInfo.m_fMaxLife;
        m_BlockInfo.m_iCurSprite = 0;
        mCRTShake = null;
        m_isPhysics = true;

    }
    protected virtual void AttackedDamage()
    {
    }
    protected virtual void OnAttacked_UpdateObjectShape()
    {

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // While physics is off, as after Dead, hits are ignored and nothing is queued.
        if (m_isPhysics){
            if (collision.gameObject.GetComponent<Ball>() || collision.gameObject.GetComponent<Weapon>())
            {
                m_QueueCollider.Enqueue(collision);
            }
        }
    }

    // CoroutineShaking
    private void ShakingBlockCoroutines()
    {
        // A hit during a running shake starts no second coroutine; the running one ends at the
        // same time regardless.
        if (mCRTShake == null)
            mCRTShake = StartCoroutine(ShakingBlock());
    }
    private IEnumerator ShakingBlock()
    {
        float _fCount = 0;

        while (true)
        {
            _fCount += Time.deltaTime;

            // The shake lasts half of shortTime; at that point the origin is restored exactly so
            // no offset stays behind.
            if (_fCount * 2 >= gameConfig.timeDur.shortTime)
            {
                transform.localPosition = new Vector3(m_BlockInfo.m_vOriPos.x, m_BlockInfo.m_vOriPos.y, m_BlockInfo.m_vOriPos.z);
                break;
            }                

            // Each frame the block moves to a fresh random offset of up to delayMin around its
            // origin, flattened to the XY plane.
            Vector3 _vMove = UnityEngine.Random.insideUnitSphere * gameConfig.timeDur.delayMin;
            _vMove.z = 0;

            transform.localPosition = new Vector3(_vMove.x + m_BlockInfo.m_vOriPos.x, _vMove.y + m_BlockInfo.m_vOriPos.y, _vMove.z + m_BlockInfo.m_vOriPos.z);
            yield return new WaitForEndOfFrame();
        }

        // Clearing the handle lets the next hit start a new shake.
        mCRTShake = null;
    }

    /// <summary>
    /// Dead undoes the live state set by Init; Init must be called again to reuse the block.
    /// </summary>
    void Dead()  
    {
        transform.localPosition = new Vector3(m_BlockInfo.m_vOriPos.x, m_BlockInfo.m_vOriPos.y, m_BlockInfo.m_vOriPos.z);
        m_QueueCollider.Clear();
        mCRTShake = null;
        m_isPhysics = false;
        gameObject.SetActive(false);
    }
}
