/*
 * Keeps a fixed number of item slots plus a single special slot that holds a stacked amount and a
 * reinforce level. Awake builds both, sizing the slot list from m_iSlot as set before Awake. The
 * Create methods refuse a second allocation, and the push, pop and reset methods expect them to
 * have run first. Pushing fills the first empty slot, or, when every slot is full, drops slot 0
 * and appends to the end. Popping only flags a slot empty and hands back its item type, with
 * ItemType.END meaning nothing was taken.
 */
using UnityEngine;
using System.Collections.Generic;


public class InvenTory : MonoBehaviour
{
	/// <summary>
	/// Only m_isEmpty decides whether a slot is occupied; m_type and m_IconName keep their old
	/// values after a pop or reset.
	/// </summary>
	public class Slot
	{
		public Item.ItemType m_type;
		public string m_IconName;

		public bool m_isEmpty;
		
	}
	// 공간을 리스트로 할당 
	List<Slot> m_ItemList;

	//	슬롯의 수
	public int m_iSlot = 0;


	public List<Slot> GItemList{
		get{
			return m_ItemList;
		}
	}

	private SpecialSlot m_SpecialSlot = null;

	public SpecialSlot GSpecialSlot1{
		get{
			return m_SpecialSlot;
		}
	}

	void Awake(){
		CreateInven(m_iSlot);
		CreateSpecialInven();
	}
	public class SpecialSlot
	{
		public Item.ItemType m_type;
		public string m_IconName;
		/// <summary>
		/// Remaining uses: each PopSpecialInven takes one, and the slot is marked empty when this
		/// reaches 0.
		/// </summary>
		public int m_iAmount;
		public int m_iReinforce;

		public bool m_isEmpty;
		
	}

	public void CreateSpecialInven()
	{
      	// 이미 할당 된 경우
		if(m_SpecialSlot != null)
		{
			Debug.LogWarning("pre Allocation m_SpecialSlot");
            return;
		}
		m_SpecialSlot = new SpecialSlot();
		m_SpecialSlot.m_isEmpty = true;
	}

	public void PushSpecialInven(Item _item, int _iAmount, int _iReinforce)
	{
      	// 할당되지 않은 경우
		if(m_SpecialSlot == null)
		{
			Debug.LogWarning("not Calling Funcion PushSpecialInven");
			return;
        }
        
		m_SpecialSlot.m_type =  _item.GItemInfo.m_Type;
		m_SpecialSlot.m_IconName = _item.GItemInfo.m_IconName;
		m_SpecialSlot.m_iAmount = _iAmount;
		m_SpecialSlot.m_iReinforce = _iReinforce;
		m_SpecialSlot.m_isEmpty = false;
	}

	public Item.ItemType PopSpecialInven()
	{
      	// 할당되지 않은 경우
		if(m_SpecialSlot == null)
		{
			Debug.LogWarning("not Calling Funcion PopSpecialInven");
			return Item.ItemType.END;
		}
		Debug.Log("PopSpecialInven");

		// Example: pushed with amount 2, the first pop returns the type with 1 left, the second
		// returns it and marks the slot empty, and a third returns END.
		if(m_SpecialSlot != null && !m_SpecialSlot.m_isEmpty)
		{
			m_SpecialSlot.m_iAmount--;
			Debug.Log("PopSpecialInven amount : " + m_SpecialSlot.m_iAmount);
			if(m_SpecialSlot.m_iAmount == 0)
			{
				m_SpecialSlot.m_isEmpty = true;
			}

			return m_SpecialSlot.m_type;
		}

		return Item.ItemType.END;
	}
	
	public void CreateInven(int _iSlotCount)
    {
		// 이미 할당 된 경우
		if(m_ItemList != null)
        {
			Debug.LogWarning("pre Allocation InvenTory");
            return;
        }

    	// Inven 공간 생성 ( ~ Malloc 원시 C시대 할당, 코드 양식이 비슷함 ㅎㅎ)
		m_ItemList = new List<Slot>(_iSlotCount);
		m_iSlot = _iSlotCount;
		for (int i = 0; i < _iSlotCount; i++)
		{
			Slot _newSlot = new Slot();
			_newSlot.m_isEmpty = true;

			m_ItemList.Add(_newSlot);
		}
	}


	public void PushInven(Item _item)
	{
		// 인벤토리가 할당되지 않은 경우
		if(m_ItemList == null)
		{
			Debug.LogWarning("not Calling Funcion CreateInven");
			return;
		}

		for (int i = 0; i < m_iSlot; i++)
		{
			// i 번째 Slot이 할당된 경우
			if(m_ItemList[i] != null)
			{
				// i 번째 Slot이 비어있을 경우
				if(m_ItemList[i].m_isEmpty == true)
				{
					m_ItemList[i].m_type = _item.GItemInfo.m_Type;
					m_ItemList[i].m_IconName = _item.GItemInfo.m_IconName;

					m_ItemList[i].m_isEmpty = false;
					return;
				}
			}
			else
			{
				Debug.LogWarning("not allocation Slot");
			}
		}
		// Every slot is full here, so types and icons shift one slot toward the front, losing slot
		// 0, and the newest item lands in the last slot; the m_isEmpty flags stay false.
		for (int i = 1; i < m_iSlot; i++)
		{
			m_ItemList[i -1].m_type = m_ItemList[i].m_type;
			m_ItemList[i -1].m_IconName = m_ItemList[i].m_IconName;
		}
		m_ItemList[m_iSlot - 1].m_type = _item.GItemInfo.m_Type;
		m_ItemList[m_iSlot - 1].m_IconName = _item.GItemInfo.m_IconName;

		return;
	}
	public Item.ItemType PopInven(int _iSlotNum)
	{
		// 인벤토리가 할당되지 않은 경우
		if(m_ItemList == null)
		{
			Debug.LogWarning("not Calling Funcion CreateInven");
			return Item.ItemType.END;
		}
		
		// 슬롯이 할당된 경우
		if(m_ItemList[_iSlotNum] != null)
		{
			if(m_ItemList[_iSlotNum].m_isEmpty != true)
			{
				m_ItemList[_iSlotNum].m_isEmpty = true;
				// 해당 슬롯 값 return
				return m_ItemList[_iSlotNum].m_type;
			}
		}
		else
		{
			Debug.LogWarning("not allocation Slot");
		}
		return Item.ItemType.END;
	}

	/// <summary>
	/// Only clears the empty flags; stored types, icons and the special amount stay behind until
	/// the next push overwrites them.
	/// </summary>
	public void ResetInven(){
		for(int i = 0; i < m_ItemList.Count; i++){
			m_ItemList[i].m_isEmpty = true;
		}
		if(m_SpecialSlot != null)
		{
			m_SpecialSlot.m_isEmpty = true;
		}
	}
}
