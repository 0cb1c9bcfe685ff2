/*
 * Handles a normal block that loses life to queued hits from balls and weapons, swaps its sprite
 * as damage builds up, and drops an item when it dies.
 */
using UnityEngine;


public class Nor_Block : B2_Block
{
    protected SpriteRenderer m_STR;
    protected BoxCollider2D m_BXC2D;
	protected override void Awake()
	{
		base.Awake();
		m_STR = GetComponent<SpriteRenderer>();       
		m_BXC2D = GetComponent<BoxCollider2D>();  
	}

	protected override void registerGameFlowDelegator()
	{
		base.registerGameFlowDelegator();

		BlockDie += ItemDropIng;
		// Adds the touch effect to the collision delegate with order value 1, next to the base
		// handlers.
		OrderlyDelegate.AddOrderDelegate(ref BlockColli, () => BlocksManager.Create_FxBlockTouchNor(this, m_QueueCollider), 1);
	}

    protected override void Start()
	{
		base.Start();
		if(m_BXC2D)
		{
			m_BlockInfo.m_fCollWidth = m_BXC2D.size.x * this.transform.localScale.x; 
			m_BlockInfo.m_fCollHeight = m_BXC2D.size.y * this.transform.localScale.y;
		}
		Init();
	}

    public override void Init()
    {
        base.Init();
		
		if(m_STR)
		{
			m_STR.color = Color.white;
			m_STR.sprite = m_BlockInfo.m_DmgSprite[0];
		}
    }

	protected override void AttackedDamage()
	{
		base.AttackedDamage();

		// queue에 콜라이더 정보가 전부 처리 될때 까지
		while(m_QueueCollider.Count != 0)
		{			
			// 공 egg
			Ball _tempBall = m_QueueCollider.Peek().GetComponent<Ball>();
			Weapon _tempWeapon = m_QueueCollider.Peek().GetComponent<Weapon>();
			if(_tempBall)			
			{
				// The loop drains the queue one collider at a time, subtracting ball or weapon
				// damage. It stops as soon as life reaches zero, marking the block dead and
				// clearing the colliders still queued.
				m_BlockInfo.m_fLife -= m_QueueCollider.Dequeue().GetComponent<Ball>().GSBallInfo.m_fDMG;
			}
			// 타워 무기 
			else if(_tempWeapon)
			{
				m_BlockInfo.m_fLife -= m_QueueCollider.Dequeue().GetComponent<Weapon>().GWeaponInfo.m_fDmg;
			}

			// block die
			if(m_BlockInfo.m_fLife <= 0.0f)
			{	
				m_BlockInfo.m_isLive = false;
				m_QueueCollider.Clear();
				return;
			}

			// block update Sprite			
			OnAttacked_UpdateObjectShape();
		}
	}

	protected override void OnAttacked_UpdateObjectShape()
	{
		// Example: max life 100 with 4 sprites gives 25 per sprite. From sprite 0 at life 60, the
		// threshold 75 moves it to sprite 1, and then 50 stops the loop; at life 40 it would reach
		// sprite 2.
		float fDmgPerSprite = m_BlockInfo.m_fMaxLife / m_BlockInfo.m_DmgSprite.Length;
		while(fDmgPerSprite * (m_BlockInfo.m_DmgSprite.Length - m_BlockInfo.m_iCurSprite - 1) > m_BlockInfo.m_fLife)
		{
			m_BlockInfo.m_iCurSprite++;
			if(m_BlockInfo.m_iCurSprite >= m_BlockInfo.m_DmgSprite.Length)
				return;

			if(m_STR)
			{
				m_STR.sprite = m_BlockInfo.m_DmgSprite[m_BlockInfo.m_iCurSprite];
			}
		}
	}

}
