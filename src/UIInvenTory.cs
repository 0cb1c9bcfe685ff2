/*
 * Mirrors the in-game inventory onto NGUI slot buttons and turns slot clicks into weapons.
 * UpdateSlot shows each normal slot's icon, or hides the slot when it is empty. It also shows or
 * animates away the single special slot, together with its amount and reinforce labels. Click
 * handlers pop the item, create the matching weapon through the weapon manager and then call
 * UpdateSlot to resync. The m_isActiveButtonSlot flag is set on stagePlay and cleared on goToShop,
 * and it gates both click handlers.
 */
using UnityEngine;

public class UIInvenTory : MonoBehaviour
{
	public InvenTory m_InGameInven;
	public GameObject[] m_Slots;
	public GameObject m_SpecialSlot;
	bool m_isActiveButtonSlot;

	//UI컨트롤을 위한 SpecialSlot child
	Transform SpecialSlot_BTN;
	Transform SpecialSlot_Label_Amount;
	Transform SpecialSlot_Label_Reinforce;
	Transform SpecialSlot_frameWitget;
	void Awake()
	{
		uiReact.stagePlay += () => { m_isActiveButtonSlot = true; };
		// On going to the shop, this hides the special slot and the sprite of each slot up to the
		// inventory's item count. It also blocks clicks until the next stagePlay.
		uiReact.goToShop += () => { 
			m_isActiveButtonSlot = false; 
			m_SpecialSlot.SetActive(false);
			for(int i=0; i<m_InGameInven.GItemList.Count; i++){
				m_Slots[i].GetComponent<UISprite>().enabled = false;
			}
		};

		m_SpecialSlot.SetActive(false);
		// Children are found by exact name; a renamed child leaves its field null, and later calls
		// on it throw.
		SpecialSlot_BTN = m_SpecialSlot.transform.Find("BTN_");
		SpecialSlot_Label_Amount = m_SpecialSlot.transform.Find("Label_amount");
		SpecialSlot_Label_Reinforce = m_SpecialSlot.transform.Find("Label_reinforce");
		SpecialSlot_frameWitget = m_SpecialSlot.transform.Find("frameWiget");
		// The button's default colour is forced to opaque white.
		SpecialSlot_BTN.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);

	}

	//인벤토리 갱신. 인덱스 치이가 발생할 수 있으므로 필요에 따라 인벤토리 대입
	public void UpdateSlot()
	{
		// m_Slots is indexed by inventory position, so it must have at least as many entries as
		// GItemList.
		for(int i=0; i< m_InGameInven.GItemList.Count; i++)
		{
			if((m_Slots[i].GetComponent<UISprite>() != null && m_Slots[i].GetComponent<UIButton>() != null))
			{
				if(m_InGameInven.GItemList[i].m_isEmpty == true)
				{
					m_Slots[i].GetComponent<UISprite>().enabled = false;
					m_Slots[i].GetComponent<UIButton>().enabled = false;
				}
				else
				{
					m_Slots[i].GetComponent<UISprite>().enabled = true;
					m_Slots[i].GetComponent<UIButton>().enabled = true;
					// The icon is applied through the button's normalSprite rather than set on the
					// sprite directly.
					m_Slots[i].GetComponent<UIButton>().normalSprite = m_InGameInven.GItemList[i].m_IconName;
				}
				
			}
			else
			{
				Debug.LogWarning("UIInventory : no slot component UISprite");
				Debug.LogWarning("UIInventory : no slot component UIButton");
			}
		}

		if(m_SpecialSlot != null)
		{
			if(m_InGameInven.GSpecialSlot1.m_isEmpty == true)
			{
				Debug.Log("m_SpecialSlot is Empty");
				SpecialSlot_BTN.GetComponent<UISprite>().enabled = false;
    			SpecialSlot_BTN.GetComponent<UIButton>().enabled = false;

				SpecialSlot_BTN.gameObject.SetActive(false);
				SpecialSlot_Label_Amount.gameObject.SetActive(false);
				SpecialSlot_Label_Reinforce.gameObject.SetActive(false);

				// Only animates when the slot is showing. After 1 second the frame shrinks back to
				// its start size and fades to its start alpha, and the fade's finish callback
				// deactivates the whole special slot.
				if(m_SpecialSlot.activeSelf == true){
					SpecialSlot_frameWitget.GetComponent<UIWidgetSizeAni>().InversTweening(1);
					SpecialSlot_frameWitget.GetComponent<UIAlphaAni>().InversTweening(1, new EventDelegate(delegate {
						m_SpecialSlot.SetActive(false);
					}));

				}


			}
			else
			{
				// Only a hidden slot is shown. Activating it re-enables the frame child, whose
				// UIWidgetSizeAni and UIAlphaAni OnEnable handlers replay the grow and fade-in.
				if(m_SpecialSlot.activeSelf == false){
				
    			SpecialSlot_BTN.GetComponent<UISprite>().enabled = true;
    			SpecialSlot_BTN.GetComponent<UIButton>().enabled = true;
				SpecialSlot_BTN.GetComponent<UIButton>().normalSprite = m_InGameInven.GSpecialSlot1.m_IconName;
				
				SpecialSlot_BTN.gameObject.SetActive(true);
				SpecialSlot_Label_Amount.gameObject.SetActive(true);
				SpecialSlot_Label_Reinforce.gameObject.SetActive(true);

					// 보이는 시점 조건
					AppTools.conditionSatisfactionThenCallback(gameGlobal.gameUI, delegate {
						if(this.isActiveAndEnabled){
							return true;
						} else {
							return false;
						}
					}, delegate { 
						m_SpecialSlot.SetActive(true);
					});
				}

				Debug.Log("m_SpecialSlot is renewal");
				// The labels refresh on every call, whether the slot was just shown or already
				// visible; a reinforce of 3 shows as "+3".
				SpecialSlot_Label_Amount.GetComponent<UILabel>().text = m_InGameInven.GSpecialSlot1.m_iAmount.ToString();
				SpecialSlot_Label_Reinforce.GetComponent<UILabel>().text = "+" + m_InGameInven.GSpecialSlot1.m_iReinforce.ToString();
				


			}
		}

	}
	public void OnClickSlot(GameObject _obj)
	{
		if(m_isActiveButtonSlot){
		Item.ItemType _ItemTypeValue;
		// Each slot is compared with the clicked object. The item type popped from the matching
		// index picks the weapon, which is built from the user's base stats.
		for(int i=0; i<m_Slots.Length; i++)
		{
			if(m_Slots[i].gameObject == _obj) //선택된 슬롯을 찾는다.
			{
				_ItemTypeValue = m_InGameInven.PopInven(i);

				switch(_ItemTypeValue)
				{
				case Item.ItemType.MACHINEGUN:
					gameGlobal.weaponManager.CreateTypeWeapon(_ItemTypeValue, gameData.userData.dmgWeaponMachine, gameData.userData.machineDurTime, gameData.userData.machineShotPerSecond, 0);
					break;
				case Item.ItemType.ROCKET:
					// Rockets pass zero for duration and shot rate and use the last argument, the
					// shoot term. Gun and laser pass zero there instead.
					gameGlobal.weaponManager.CreateTypeWeapon(_ItemTypeValue, gameData.userData.dmgWeaponRocket, 0, 0, gameData.userData.rocketShootTerm);

					break;
				case Item.ItemType.RAZER:
					gameGlobal.weaponManager.CreateTypeWeapon(_ItemTypeValue, gameData.userData.dmgWeaponLazer, gameData.userData.lazerDurTime, gameData.userData.lazerShotPerSecond, 0);
					break;
				default:
					break;
				}
			}
		}
		// This runs whether or not any slot matched.
		UpdateSlot(); //마지막으로 UI 동기화 합니다.
		}
	}
	public void OnClickSpecialSlot(GameObject _obj)
	{
		if(m_isActiveButtonSlot){
		if(m_SpecialSlot.gameObject == _obj) //선택된 슬롯을 찾는다.
		{
			Item.ItemType _ItemTypeValue;

			//강화량으로 생성 됨.
			_ItemTypeValue = m_InGameInven.PopSpecialInven();

			
			// Special-slot weapons take the shop's reinforced stats rather than the user's base
			// stats.
			switch(_ItemTypeValue)
			{
			case Item.ItemType.MACHINEGUN:
				gameGlobal.weaponManager.CreateTypeWeapon(_ItemTypeValue, gameData.shopDt.GSDmgWeaponMachineRein, gameData.shopDt.GSMachineDurTimeRein, gameData.shopDt.GSMachineShotPerSecondRein, 0);
				break;
			case Item.ItemType.ROCKET:
				gameGlobal.weaponManager.CreateTypeWeapon(_ItemTypeValue, gameData.shopDt.GSDmgWeaponRocketRein, 0, 0, gameData.shopDt.GSRocketShootTermRein);
				break;
			case Item.ItemType.RAZER:
				gameGlobal.weaponManager.CreateTypeWeapon(_ItemTypeValue, gameData.shopDt.GSDmgWeaponLazerRein, gameData.shopDt.GSLazerDurTimeRein, gameData.shopDt.GSLazerShotPerSecondRein, 0);
				break;
			default:
				break;
			}

		}
		Debug.Log("m_SpecialSlot Update");
		UpdateSlot(); //마지막으로 UI 동기화 합니다.

		}
	}
}
