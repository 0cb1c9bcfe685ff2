/*
 * Keeps one list of blocks per stage and, each frame, drives the blocks of the current stage: it
 * runs collision handling for blocks with queued colliders, calls BlockDie on dead ones, and fires
 * gameFlow.nextStage once no live block remains. Stage numbers are 1-based everywhere
 * (gameData.userData.curStage and the _iStage arguments) and become array indexes by subtracting
 * one. Its static helpers turn a queued projectile collider into a touch point on a plain or boss
 * block, then play a sound, spawn a pooled particle and tint it or shake the camera according to
 * the collider's tag. The touch helpers leave the collider queue as they found it, so later
 * consumers still see every collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlocksManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by stage minus one and sized to gameConfig.stage.FinalStage in Awake, so a stage
    /// outside 1..FinalStage throws when it is used as an index.
    /// </summary>
    private List<B2_Block>[] m_Blocks;
    /// <summary>
    /// Returns the array itself, so callers can change the per-stage lists in place.
    /// </summary>
    public List<B2_Block>[] GBlocks => m_Blocks;

    /// <summary>
    /// Recomputed every frame in Update; true means the current stage had no live block at the last
    /// check.
    /// </summary>
    public bool m_isCurStageBlockClear = false;
    public bool m_isDropItem = true;

    private void Awake()
    {
        // Registration happens before the object is turned off at the end of Awake, so other code
        // can reach this manager while it is inactive; Update only runs after something turns the
        // object back on.
        gameGlobal.blockManager = this;
        m_isCurStageBlockClear = false;

        // 스테이지 배열 초기화
        m_Blocks = new List<B2_Block>[gameConfig.stage.FinalStage];
        // Every stage gets an empty list up front, so PushBlock, PopBlock and the per-frame loops
        // never meet a null list.
        for(int i = 0; i < gameConfig.stage.FinalStage; i++)
        {
            m_Blocks[i] = new List<B2_Block>();
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls Init on every registered block of every stage, not just the current one.
    /// </summary>
    public void ResetBlockInfo()
    {
        for (int i = 0; i < m_Blocks.Length; i++)
        {
            for (int j = 0; j < m_Blocks[i].Count; j++)
            {
                // B2_Block - Init함수 호출
                m_Blocks[i][j].Init();
            }
        }
    }

    /// <summary>
    /// 배열에 들어 있는 블록 List에 블록 추가
    /// 단 스테이지의 인덱스는 0부터 시작하므로
    /// 늘 게임의 스테이지에서 -1을 해줘야함
    /// </summary>
    /// <param name="_iStage"></param>
    /// <param name="_Block"></param>
    public void PushBlock(int _iStage, B2_Block _Block)
    {
        // Null blocks are ignored. List.Add does not check for duplicates, so the same block can
        // be added twice. Example: stage 1 goes into m_Blocks[0].
        if (_Block != null)
        {
            m_Blocks[_iStage - 1].Add(_Block);
        }
    }
    /// <summary>
    /// 배열에 들어 있는 블록 List에 블록 삭제
    /// 단 스테이지의 인덱스는 0부터 시작하므로
    /// 늘 게임의 스테이지에서 -1을 해줘야함
    /// </summary>
    /// <param name="_iStage"></param>
    /// <param name="_Block"></param>
    public void PopBlock(int _iStage, B2_Block _Block)
    {
        if (_Block != null)
        {
            // List.Remove drops only the first match and does nothing if the block was never
            // pushed for that stage.
            m_Blocks[_iStage - 1].Remove(_Block);
        }
    }

    // 현재 스테이지의 블록들의 흔들림이 모두 끝났는지 확인
    public bool CheckCurBlockShakingEnd()
    {
        // Stops at the first current-stage block whose MCRTShake is still set; a stage with no
        // blocks reports true.
        foreach (var _iter in m_Blocks[gameData.userData.curStage - 1])
        {
            if (_iter.MCRTShake != null)
            {
                return false;
            }
        }
        return true;
    }

    // 현재 스테이지에 살아 있는 블록 검색
    public List<B2_Block> GetCurrentLiveBlocks()
    {
        // A fresh list is built on every call, so callers may keep or change it without affecting
        // m_Blocks.
        List<B2_Block> _lstLiveTempBlock = new List<B2_Block>();

        for (int i = 0; i < m_Blocks[gameData.userData.curStage - 1].Count; i++)
        {
            if (m_Blocks[gameData.userData.curStage - 1][i].m_BlockInfo.m_isLive)
            {
                _lstLiveTempBlock.Add(m_Blocks[gameData.userData.curStage - 1][i]);
            }
        }
        return _lstLiveTempBlock;
    }

    private void Update()
    {
        // 충돌 처리가 필요한 블록들에 대해서 충돌처리 시나리오 시행
        for (int i = 0; i < m_Blocks[gameData.userData.curStage - 1].Count; i++)
        {
            // Inactive blocks are skipped entirely. BlockColli is invoked only while the block's
            // GQueueCollider has entries, and BlockDie runs on every frame in which an active
            // block has its live flag cleared.
            if (m_Blocks[gameData.userData.curStage - 1][i].gameObject.activeSelf) // 블록이 활성화 상태일 때
            {
                // 충돌 이펙트 처리
                if (m_Blocks[gameData.userData.curStage - 1][i].GQueueCollider.Count != 0)
                {
                    m_Blocks[gameData.userData.curStage - 1][i].BlockColli();
                }

                if (!m_Blocks[gameData.userData.curStage - 1][i].m_BlockInfo.m_isLive) // 해당 블록이 살아 있지 않은 경우 
                {
                    m_Blocks[gameData.userData.curStage - 1][i].BlockDie();
                }
            }
        }

        // 죽거나, 셋팅되지 않은 블록을 검색하여 현재 스테이지에 남은 블록 갯수 구하기
        for (int i = 0; i < m_Blocks[gameData.userData.curStage - 1].Count; i++)
        {
            // Any live block clears the flag and ends the scan, so the flag ends true only when
            // every block is dead. With an empty list the loop does not run, and the flag keeps
            // its value from the previous frame.
            if (m_Blocks[gameData.userData.curStage - 1][i].m_BlockInfo.m_isLive)
            {
                m_isCurStageBlockClear = false;
                break;
            }
            else
            {
                m_isCurStageBlockClear = true;
            }
        }

        // 해당 스테이지의 블록이 모두 사라진 경우 다음 스테이지로 변경
        if (m_isCurStageBlockClear)
        {
            // Fires the nextStage delegate, to which blocks such as Boss_Block attach handlers; it
            // fires again on each frame the flag stays true.
            gameFlow.nextStage();
        }
    }

    /// <summary>
    /// 보스블록과 소환체의 충돌을 아주 세밀하게 설정 / 보스 블록의 위치, 그리고 소환체의 위치를 매번 계산하여 이펙트 생성,
    /// 소환체가 블록 내부에 들어가 보이지 않도록 충돌 라인 위의 지점을 계산
    /// </summary>
    /// <param name="_stdBlock"> 보스 블록 </param>
    /// <param name="_collision"> 곡선 처리가 필요한 소환체 </param>
    /// <returns></returns>
    private static Vector2 TouchBossBlockPointByPositionCacul(Boss_Block _stdBlock, Collider2D _collision)
    {
        // The projectile's reference point is its collider offset added to its transform position,
        // without applying the projectile's scale. GetComponent returns the first Collider2D on
        // the projectile's object.
        Vector2 _vPoint = _collision.GetComponent<Collider2D>().offset + new Vector2(_collision.transform.position.x, _collision.transform.position.y);
        int _iLine = 0;
        float _fDist = float.MaxValue;
        // Finds the polygon vertex nearest to that point by squared distance, which picks the same
        // vertex as true distance without a square root. Boss_Block builds m_CollLines and
        // m_fCollPoint with the same length.
        for (int i = 0; i < _stdBlock.m_CollLines.Length; i++)
        {
            float _val = Mathf.Pow(_stdBlock.m_fCollPoint[i].x - _vPoint.x, 2) + Mathf.Pow(_stdBlock.m_fCollPoint[i].y - _vPoint.y, 2);
            if (_val < _fDist)
            {
                _fDist = _val;
                _iLine = i;
            }
        }

        int _Order = 0;
        Vector3 _v3Dir = _collision.transform.position - _stdBlock.transform.position;
        _v3Dir.z = 0;
        Vector3 _v3Dir2 = new Vector3(_stdBlock.m_fCollPoint[_iLine].x, _stdBlock.m_fCollPoint[_iLine].y, _collision.transform.position.z) - _stdBlock.transform.position;
        _v3Dir2.z = 0;
        // The sign of this cross product's z, seen from the boss centre, tells which side of the
        // nearest vertex the projectile lies on.
        Vector3 _v3Cross = Vector3.Cross(_v3Dir.normalized, _v3Dir2.normalized);

        // Edge i runs from vertex i to vertex i+1. A positive z means the vertex lies
        // counterclockwise of the projectile's direction, so the edge ending at the vertex is
        // taken, wrapping from index 0 to the last edge; otherwise the edge starting at it is
        // taken. Example: with 4 edges, nearest vertex 0 and a positive z give edge 3.
        if (_v3Cross.z > 0)
        {
            _Order = _iLine - 1;
            if (_Order < 0)
                _Order = _stdBlock.m_CollLines.Length - 1;
        }
        else
        {
            _Order = _iLine;
        }

        Vector2 _max = _stdBlock.transform.position;
        Vector2 _targetPos = _collision.transform.position;
        Vector2 _vEnd = _stdBlock.m_CollLines[_Order].m_vEndPoint;
        Vector2 _vStart = _stdBlock.m_CollLines[_Order].m_vStartPoint;

        // Slope of the line from the boss centre through the projectile's transform position; the
        // touch point is where this line meets the chosen edge.
        float _posx = (_targetPos.y - _max.y) / (_targetPos.x - _max.x);
        // Slope of the chosen edge; a vertical edge gives an infinite value.
        float _linex = (_vStart.y - _vEnd.y) / (_vStart.x - _vEnd.x);
        // Intersection of the centre-to-projectile line with the edge line; a vertical edge gives
        // its own x. Example: centre (0,0), projectile (2,2) gives slope 1; edge from (1,-1) to
        // (1,3) is vertical, so the point is (1,1).
        float _x = float.IsInfinity(_linex) ? _vEnd.x : (_posx * _max.x - _linex * _vEnd.x + _vEnd.y - _max.y) / (_posx - _linex);
        // Example for a sloped edge: centre (0,0) and projectile (4,2) give slope 0.5; the edge
        // from (0,3) to (3,0) has slope -1, so x = 3 / 1.5 = 2 and y = 1, which lies on the edge.
        float _y = _posx * (_x - _max.x) + _max.y;

        return new Vector2(_x,_y);
    }

    /// <summary>
    /// 보스블록과 소환체의 충돌 지점을 소환체의 위치만으로 계산,
    /// 위치 계산 함수에 비해 간단한 계산, 보스의 공격을 구현하기 때문에 세밀함이 많이 요구되지 않고, 소환체가 보스의 Block line에서 벗어나지 않음으로 여기를 사용
    /// </summary>
    /// <param name="_collision"> 간단하게 좌표 계산만을 필요로 하는 소환체 </param>
    /// <returns></returns>
    private static Vector2 TouchBossBlockPointByNoCacul(Collider2D _collision)
    {
        // Returns the projectile's offset point without projecting it onto any edge.
        return _collision.GetComponent<Collider2D>().offset + new Vector2(_collision.transform.position.x, _collision.transform.position.y);
    }
    /// <summary>
    /// 일반 블록과 소환체 충돌을 세밀하게 설정
    /// 블록의 4모서리 중 하나를 설정한 뒤 소환체의 위치에 따라 완전히 블록 내부로 들어가지 않게 설정 
    /// </summary>
    /// <param name="_stdBlock"> 일반블록 </param>
    /// <param name="_collision"> 소환체 </param>
    /// <returns></returns>
    private static Vector2 TouchNorBlockPointByPositionCacul(B2_Block _stdBlock, Collider2D _collision)
    {
        Vector2 _vPoint;

        // Uses transform positions only. If the horizontal gap exceeds half the collision width,
        // the point goes on the left or right side; otherwise it goes on the top or bottom.
        // Example: for a block at (0,0) with width 2 and height 1, a projectile at (1.5,0.2) with
        // zero offset gives (1,0.2), and one at (0.5,0.8) gives (0.5,0.5).
        if (Mathf.Abs(_stdBlock.transform.position.x - _collision.transform.position.x) > _stdBlock.m_BlockInfo.m_fCollWidth * 0.5f)
        {
            // Equal x goes to the right side. In all four side cases the y expression reduces to
            // the projectile's y plus its collider offset y, so the up/down split does not change
            // the result.
            if (_stdBlock.transform.position.x <= _collision.transform.position.x)
            {
                if (_stdBlock.transform.position.y <= _collision.transform.position.y)
                {
                    _vPoint = new Vector2(_stdBlock.transform.position.x + _stdBlock.m_BlockInfo.m_fCollWidth * 0.5f, _stdBlock.transform.position.y + (_collision.transform.position.y + _collision.offset.y - _stdBlock.transform.position.y));
                }
                else
                {
                    _vPoint = new Vector2(_stdBlock.transform.position.x + _stdBlock.m_BlockInfo.m_fCollWidth * 0.5f, _stdBlock.transform.position.y - (_stdBlock.transform.position.y - (_collision.transform.position.y + _collision.offset.y)));
                }
            }
            else
            {
                if (_stdBlock.transform.position.y <= _collision.transform.position.y)
                {
                    _vPoint = new Vector2(_stdBlock.transform.position.x - _stdBlock.m_BlockInfo.m_fCollWidth * 0.5f, _stdBlock.transform.position.y + (_collision.transform.position.y + _collision.offset.y - _stdBlock.transform.position.y));
                }
                else
                {
                    _vPoint = new Vector2(_stdBlock.transform.position.x - _stdBlock.m_BlockInfo.m_fCollWidth * 0.5f, _stdBlock.transform.position.y - (_stdBlock.transform.position.y - (_collision.transform.position.y + _collision.offset.y)));
                }
            }
        }
        else
        {
            // Equal y goes to the top. Both x branches reduce to the projectile's x plus its
            // collider offset x; only the y picks the top or bottom edge.
            if (_collision.transform.position.y >= _stdBlock.transform.position.y)
            {
                if (_collision.transform.position.x >= _stdBlock.transform.position.x)
                {
                    _vPoint = new Vector2(_stdBlock.transform.position.x + ((_collision.transform.position.x + _collision.offset.x) - _stdBlock.transform.position.x), _stdBlock.transform.position.y + _stdBlock.m_BlockInfo.m_fCollHeight * 0.5f);
                }
                else
                {
                    _vPoint = new Vector2(_stdBlock.transform.position.x - (_stdBlock.transform.position.x - (_collision.transform.position.x + _collision.offset.x)), _stdBlock.transform.position.y + _stdBlock.m_BlockInfo.m_fCollHeight * 0.5f);
                }
            }
            else
            {
                if (_collision.transform.position.x >= _stdBlock.transform.position.x)
                {
                    _vPoint = new Vector2(_stdBlock.transform.position.x + ((_collision.transform.position.x + _collision.offset.x) - _stdBlock.transform.position.x), _stdBlock.transform.position.y - _stdBlock.m_BlockInfo.m_fCollHeight * 0.5f);
                }
                else
                {
                    _vPoint = new Vector2(_stdBlock.transform.position.x - (_stdBlock.transform.position.x - (_collision.transform.position.x + _collision.offset.x)), _stdBlock.transform.position.y - _stdBlock.m_BlockInfo.m_fCollHeight * 0.5f);
                }
            }
        }
        return _vPoint;
    }

    /// <summary>
    /// Same offset point as the boss version, used for plain blocks.
    /// </summary>
    private static Vector2 TouchNorBlockPointByNoCacul(Collider2D _collision)
    {
        return _collision.GetComponent<Collider2D>().offset + new Vector2(_collision.transform.position.x, _collision.transform.position.y);
    }
    /// <summary>
    /// 일반블록 : 소환체가 닿았을 경우의 이펙트 생성
    /// </summary>
    /// <param name="_stdBlock"> 일반블록 </param>
    /// <param name="_QueueCollisions"> 소환체 </param>
    public static void Create_FxBlockTouchNor(B2_Block _stdBlock, Queue<Collider2D> _QueueCollisions)
    {
        // The count is fixed before the loop because each collider is put back at the end of the
        // queue, and looping on Count would never end. After the loop the queue holds the same
        // colliders in the same order.
        int iter = _QueueCollisions.Count;

        for (; iter != 0; iter--)
        {
            Collider2D _value = _QueueCollisions.Dequeue();
            Vector2 _vDir;
            GameObject _obj;

            // Colliders whose tag matches no case get no effect but are still put back.
            switch (_value.tag)
            {
                case "WP_Minigun":
                    GameSound.inst.MinigunHit();
                    _vDir = TouchNorBlockPointByPositionCacul(_stdBlock, _value);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[0], new Vector3(_vDir.x, _vDir.y, 0), true);
                    _obj.GetComponent<SpriteRenderer>().color = new Color(9.0f / 255.0f, 82.0f / 255.0f, 1.0f); // 파란색 
                    break;

                case "WP_MachineGun":
                    GameSound.inst.RandomShotHit();
                    _vDir = TouchNorBlockPointByPositionCacul(_stdBlock, _value);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[0], new Vector3(_vDir.x, _vDir.y, 0), true);
                    _obj.GetComponent<SpriteRenderer>().color = new Color(84.0f / 255.0f, 255.0f, 0.0f, 1.0f); // 초록색
                    break;

                // Main_Ball uses the same particle as the guns, scaled up by 1.5 and tinted
                // purple.
                case "Main_Ball":
                    GameSound.inst.BlockHit();
                    _vDir = TouchNorBlockPointByPositionCacul(_stdBlock, _value);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[0], new Vector3(_vDir.x, _vDir.y, 0), true);
                    _obj.transform.localScale *= 1.5f;
                    _obj.GetComponent<SpriteRenderer>().color = new Color(155.0f / 255.0f, 22.0f / 255.0f, 1.0f); // 보라색
                    break;

                case "Sub_Ball":
                    GameSound.inst.BlockHit();
                    _vDir = TouchNorBlockPointByPositionCacul(_stdBlock, _value);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[0], new Vector3(_vDir.x, _vDir.y, 0), true);
                    _obj.GetComponent<SpriteRenderer>().color = new Color(155.0f / 255.0f, 22.0f / 255.0f, 1.0f); // 보라색
                    break;

                // Rockets use particle 4 with a camera shake instead of a tinted particle.
                case "WP_Rocket":
                    GameSound.inst.MissileHit();
                    _vDir = TouchNorBlockPointByPositionCacul(_stdBlock, _value);

                    gameGlobal.effectManager.ShakeCam(0.075f, 0.15f, 4);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[4], new Vector3(_vDir.x, _vDir.y, 0), true);
                    break;

                case "WP_Lazer":
                    GameSound.inst.LazerHit();

                    // Laser hits skip edge projection. The particle spawns only when the collider
                    // carries a Lazer component with useTouchParticle set; the sound and the shake
                    // play either way.
                    _vDir = TouchNorBlockPointByNoCacul(_value);
                    gameGlobal.effectManager.ShakeCam(0.18f, 0.08f, 2);

                    if (_value.GetComponent<Lazer>() && _value.GetComponent<Lazer>().useTouchParticle)
                    {
                        _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[5], new Vector3(_vDir.x, _vDir.y, 0), true);
                    }
                    break;
            }

            _QueueCollisions.Enqueue(_value);
        }
    }
    /// <summary>
    /// 보스블록 : 소환체가 닿았을 경우의 이펙트 생성
    /// </summary>
    /// <param name="_stdBlock"> 보스블록 </param>
    /// <param name="_QueueCollisions"> 소환체 </param>
    public static void Create_FxBlockTouchBoss(Boss_Block _stdBlock, Queue<Collider2D> _QueueCollisions)
    {
        // Uses the same fixed-count dequeue and re-enqueue as the plain-block version, so the
        // queue is unchanged afterwards.
        int iter = _QueueCollisions.Count;

        for (; iter != 0; iter--)
        {
            Collider2D _value = _QueueCollisions.Dequeue();
            Vector2 _vDir;
            GameObject _obj;

            switch (_value.tag)
            {
                case "WP_Minigun":
                    GameSound.inst.MinigunHit();
                    _vDir = TouchBossBlockPointByPositionCacul(_stdBlock, _value);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[0], new Vector3(_vDir.x, _vDir.y, 0), true);
                    _obj.GetComponent<SpriteRenderer>().color = new Color(9.0f / 255.0f, 82.0f / 255.0f, 1.0f); // 파란색 
                    break;

                case "WP_MachineGun":
                    GameSound.inst.RandomShotHit();
                    _vDir = TouchBossBlockPointByPositionCacul(_stdBlock, _value);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[0], new Vector3(_vDir.x, _vDir.y, 0), true);
                    _obj.GetComponent<SpriteRenderer>().color = new Color(84.0f / 255.0f, 255.0f, 0.0f, 1.0f); // 초록색
                    break;

                case "Main_Ball":
                    GameSound.inst.BlockHit();
                    _vDir = TouchBossBlockPointByPositionCacul(_stdBlock, _value);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[0], new Vector3(_vDir.x, _vDir.y, 0), true);
                    _obj.transform.localScale *= 1.5f;
                    _obj.GetComponent<SpriteRenderer>().color = new Color(155.0f / 255.0f, 22.0f / 255.0f, 1.0f); // 보라색
                    break;

                case "Sub_Ball":
                    GameSound.inst.BlockHit();
                    _vDir = TouchBossBlockPointByPositionCacul(_stdBlock, _value);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[0], new Vector3(_vDir.x, _vDir.y, 0), true);
                    _obj.GetComponent<SpriteRenderer>().color = new Color(155.0f / 255.0f, 22.0f / 255.0f, 1.0f); // 보라색
                    break;

                case "WP_Rocket":
                    GameSound.inst.MissileHit();
                    _vDir = TouchBossBlockPointByPositionCacul(_stdBlock, _value);

                    gameGlobal.effectManager.ShakeCam(0.075f, 0.15f, 4);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[4], new Vector3(_vDir.x, _vDir.y, 0), true);
                    break;

                case "WP_Lazer":
                    GameSound.inst.LazerHit();

                    // Unlike the plain-block version, a laser hit on a boss always spawns particle
                    // 5, with no useTouchParticle check.
                    _vDir = TouchBossBlockPointByNoCacul(_value);

                    gameGlobal.effectManager.ShakeCam(0.18f, 0.08f, 2);
                    _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[5], new Vector3(_vDir.x, _vDir.y, 0), true);
                    break;
            }

            _QueueCollisions.Enqueue(_value);
        }
    }
    /// <summary>
    /// Spawns particle 1 at the given position with z set to 0.
    /// </summary>
    public static void Create_FxBlockBreak(Vector2 _vPos)
    {
        // 블록 부서짐 파티클 소환
        GameObject _obj = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[1], new Vector3(_vPos.x, _vPos.y, 0), true);
    }
}
