/*
 * Drives a collectible item that drifts inside the stage. It starts in a random direction with a
 * short speed burst, bounces off the left, right and top edges, and hands itself to the object
 * pool when it falls below the stage or when the game flow goes to the shop. SetDir and
 * SetMoveSpeed rebuild velocity from the stored direction and speed, so changes apply at once. A
 * static helper queues shop popups that unlock weapons at certain stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Item : MonoBehaviour 
{
	[System.Serializable]
	public struct ItemInfo
	{
		public Vector2  	m_vDir;
		public float    	m_fSpeed;
		public float		m_fAccell;
		public float    	m_fCollHeight;
		public float		m_fCollWidth;
		public bool	 		m_isLive;
		public string   	m_IconName;
		public ItemType 	m_Type;
    }

	public enum ItemType
	{
		MACHINEGUN = 0,
		ROCKET,
		RAZER,
		CANON,

		END
	};

	[SerializeField] protected ItemInfo m_ItemInfo;

	protected BoxCollider2D m_BXC2D;
	protected Rigidbody2D 	m_Rigi2D;
    public ItemInfo GItemInfo{ get{ return m_ItemInfo; } }
	public Rigidbody2D GRigi2D{ get{ return m_Rigi2D; } }

	private Coroutine _temp = null;
	void OnEnable()
	{
		// 방향 벡터 설정
		Vector2 _vDir = Random.insideUnitCircle;

		// Fixing the vertical part at plus or minus 0.8 before normalizing keeps every launch
		// clearly up or down. For example, (0.3, -0.1) becomes (0.3, -0.8), which is about (0.35,
		// -0.94) after SetDir.
		_vDir.y = Mathf.Sign(_vDir.y) * 0.8f;

		SetDir(_vDir);
		SetMoveSpeed(2.0f);
		m_ItemInfo.m_fAccell = 5.0f;
		ImpulseAccell();
	}
    private Coroutine m_CRTAccell = null;
	public void ImpulseAccell()
	{
		// Stopping a running burst first makes a repeat call restart from the full m_fAccell
		// instead of running two coroutines that both write velocity.
		if(m_CRTAccell != null)
		{
			StopCoroutine(m_CRTAccell);
			m_CRTAccell = null;
		}
		m_CRTAccell = StartCoroutine(StartAccell());
	}
    private IEnumerator StartAccell()
	{
		float _tempAccell = m_ItemInfo.m_fAccell;
		float _temp = 0.0f;
        while(true)
		{
			m_Rigi2D.velocity = m_ItemInfo.m_vDir * (m_ItemInfo.m_fSpeed + _tempAccell);
			// The boost shrinks by 2^t - 1 each frame while t grows by half the frame time, so the
			// first frame removes nothing and the decay speeds up. Once the boost reaches zero,
			// velocity settles on plain speed.
			_tempAccell -= Mathf.Pow(2.0f, _temp ) -1.0f;
			_temp += Time.deltaTime * 0.5f;
            if(_tempAccell <= 0.0f)
			{
				m_Rigi2D.velocity = m_ItemInfo.m_vDir * (m_ItemInfo.m_fSpeed);
				break;
			}
			yield return null;
		}
		m_CRTAccell = null;
	}

	void Awake()
	{
        //    가독성!
		ItemInfo _temp = m_ItemInfo;
		// Only type and icon survive from the serialized info; direction, speed, acceleration and
		// the live flag are reset. Unity runs Awake before OnEnable, so the rigidbody is found
		// before OnEnable calls SetDir.
		m_ItemInfo = new ItemInfo();

		m_ItemInfo.m_Type = _temp.m_Type; 
		m_ItemInfo.m_IconName = _temp.m_IconName; 

		m_Rigi2D = GetComponent<Rigidbody2D>();
		m_BXC2D = GetComponent<BoxCollider2D>();
 		m_ItemInfo.m_fCollWidth = m_BXC2D.size.x * transform.localScale.x; 
		m_ItemInfo.m_fCollHeight = m_BXC2D.size.y * transform.localScale.y;
  	}
	void Start()
	{

		gameFlow.goToShop += Extinction;	
	}

	public void SetDir(Vector2 _vDir)
	{
		m_ItemInfo.m_vDir = new Vector2(_vDir.x, _vDir.y ).normalized;
		m_Rigi2D.velocity = m_ItemInfo.m_vDir * m_ItemInfo.m_fSpeed; 
	}

	public void SetMoveSpeed(float _fSpeed)
	{
      	m_ItemInfo.m_fSpeed = _fSpeed;
		m_Rigi2D.velocity = m_ItemInfo.m_vDir * m_ItemInfo.m_fSpeed;
	}

 	void Update()
	{
		// 떨어지면 소멸
		if(this.transform.position.y - m_ItemInfo.m_fCollHeight <=  gameConfig.stage.minStagePosy * 3)
		{
			Extinction();
		}
		if(this.transform.position.y + m_ItemInfo.m_fCollHeight*0.5f >= gameConfig.stage.maxStagePosy )
		{
			// Reflecting only while moving toward the edge keeps the item from flipping back and
			// forth on frames where it still overlaps the boundary.
			if(Mathf.Sign(m_ItemInfo.m_vDir.y) == 1.0f)
			{
				SetDir( new Vector2(m_ItemInfo.m_vDir.x , -1.0f * m_ItemInfo.m_vDir.y));
			}
		}

		if(this.transform.position.x - m_ItemInfo.m_fCollWidth*0.5f <= gameConfig.stage.minStagePosx)
		{
			//왼쪽으로 가는중이라면
			if(Mathf.Sign(m_ItemInfo.m_vDir.x) == -1.0f)
			{
				SetDir( new Vector2(-1.0f * m_ItemInfo.m_vDir.x,  m_ItemInfo.m_vDir.y));
			}			

		}
		if(this.transform.position.x + m_ItemInfo.m_fCollWidth*0.5f >= gameConfig.stage.maxStagePosx)
		{
			//오른쪽으로 가는중이라면
			if(Mathf.Sign(m_ItemInfo.m_vDir.x) == 1.0f)
			{
				SetDir( new Vector2(-1.0f * m_ItemInfo.m_vDir.x,  m_ItemInfo.m_vDir.y));
			}
		}
	}
	public void DurationTimeCallback(float time)
	{
		AppTools.DurationTimeCallback(this, time, ()=> {
			m_Rigi2D.AddForceAtPosition( m_ItemInfo.m_vDir * Time.deltaTime * 10.0f, this.transform.position + ((Vector3)Random.insideUnitSphere*0.5f), ForceMode2D.Impulse);
		});
	}
	public void Extinction()
	{

		gameGlobal.objectPool.deactiveObject(this.gameObject);
	}

	public static void CheckUnLockItem()
	{
		// Stages 6, 11 and 16 each queue one unlock popup, for rocket, machine gun and laser in
		// that order; other stages queue nothing.
		switch(gameData.userData.curStage)
		{
			case 6:
				gameGlobal.popupManager.GQueue_ShopPopUpEvent.Enqueue(
					new EventDelegate(()=>{
						gameGlobal.popupManager.SetPopUpUnLock((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript.GItemRocketBox,  Weapon.WeaponType.ROCKET);

					}));
			 	return;
			case 11:
				gameGlobal.popupManager.GQueue_ShopPopUpEvent.Enqueue(
					new EventDelegate(()=>{
						gameGlobal.popupManager.SetPopUpUnLock((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript.GItemMachineBox, Weapon.WeaponType.MACHINEGUN);
					}));
			 	return;
			case 16 :
				gameGlobal.popupManager.GQueue_ShopPopUpEvent.Enqueue(
					new EventDelegate(()=>{
						gameGlobal.popupManager.SetPopUpUnLock((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript.GItemLazerBox, Weapon.WeaponType.LAZER);
					}));
				return;
		}
	}
}
