/*
 * Holds the instances of one prefab: a queue of idle, inactive copies and a list of those handed
 * out. init fills the queue with maxNumber copies under the given parent. getObject tops the queue
 * up when it runs low, moves one copy to the list, places it and sets its active state.
 * deactiveObject and deactiveAll move copies back to the queue, inactive. changeParent changes
 * where hand-outs are placed, while the default parent is where deactiveObject sends them back.
 */
using UnityEngine;

using System;

using System.Collections;

using System.Collections.Generic;



public class MibeniaObjectSubPool2  {

	

	//사용할 오브젝트들의 리스트

	protected Queue<GameObject> mFirstQueue;

	/// <summary>
	/// Objects currently handed out; its count is what activeObjectCount and debugMessage report as
	/// out.
	/// </summary>
	protected List<GameObject> mSecondList;

	

	protected int mCntIndex;

	

	//사용하려는 원본 오브젝트

	protected GameObject mTargetPrefab;

	//사용할 오브젝트들이 부모의 위치에 자식으로 붙게된다.

	protected Transform mParentObj;

	/// <summary>
	/// Parent that returned objects go back to; it differs from mParentObj only after changeParent
	/// without changeOrigin_.
	/// </summary>
	protected Transform mDefaultParentObj;

	

	protected int maxNumber = 20;

	#region 기본 LifeCycle Method



	public MibeniaObjectSubPool2(Transform parentObj_, GameObject targetObjPrefab_, int maxNum_)
	{
		init(parentObj_, targetObjPrefab_, maxNum_);

	}

	public void init(Transform parentObj_, GameObject targetObjPrefab_, int maxNum_)

	{

		mFirstQueue = new Queue<GameObject>();
		
		mSecondList = new List<GameObject>();

		

		

		maxNumber = maxNum_;

		mTargetPrefab = targetObjPrefab_;

		mParentObj = parentObj_;

		mDefaultParentObj = parentObj_;

		

		GameObject newObj;



		for(int i = 0; i < maxNumber; i ++)
		{

			// Each copy takes the prefab's local position and rotation as its world pose when
			// created.
			newObj = (GameObject)UnityEngine.Object.Instantiate(targetObjPrefab_, targetObjPrefab_.transform.localPosition, targetObjPrefab_.transform.localRotation);

			newObj.name = targetObjPrefab_.name;

			// Objects with a RectTransform go through SetParent, others through transform.parent;
			// both keep the current world pose.
			RectTransform rectTrans = newObj.GetComponent<RectTransform>();

			if(rectTrans != null)
			{
				rectTrans.SetParent(mParentObj);
			}

			else

			{
				newObj.transform.parent = mParentObj;
			}


			newObj.SetActive(false);

			mFirstQueue.Enqueue(newObj);

		}
	}

	#endregion

	

	#region ChangeParent

	

	public void changeParent(Transform newParent_, bool changeOrigin_ = false)

	{

		mParentObj = newParent_;

		

		if(changeOrigin_)
		{

			mDefaultParentObj = newParent_;

		}

	}

	#endregion

	
	public void refillIfNeed()
	{
		
		// Refill starts when fewer than 5 idle copies remain and adds half of maxNumber, at least
		// 1: with maxNumber 10 that is 5 copies, with 1 it is 1. The pool keeps growing as long as
		// objects stay out.
		if(mFirstQueue.Count < 5)
		{
			for (int i = 0; i < Mathf.Max(maxNumber/2, 1); i++) 
			{
				
				
				
				var newObj = (GameObject)UnityEngine.Object.Instantiate (mTargetPrefab, mTargetPrefab.transform.localPosition, mTargetPrefab.transform.localRotation);
				
				newObj.name = mTargetPrefab.name;
				
				newObj.transform.parent = mParentObj;
				
				
				newObj.SetActive (false);
				
				mFirstQueue.Enqueue (newObj);
				
			}
		}
		
	}



	#region An activity

	//쿼터니언으로 돌림

	/// <summary>

	/// 풀링데이타에서 돌려주는 오브젝트들

	/// </summary>

	/// <param name="initPos_">최초 위치</param>

	/// <param name="quat_">쿼터리온으로 회전한다</param>

	/// <param name="markAsActive_">Active을 on으로 시킨다</param>

	/// <returns></returns>

	public GameObject getObject(Vector3 initPos_, Quaternion quat_,bool markAsActive_ = false)

	{

		GameObject result=null;
		refillIfNeed();
		// The queue cannot be empty here, since refillIfNeed has just added at least one copy
		// whenever fewer than 5 were left.
		result = mFirstQueue.Dequeue();

		mSecondList.Add (result);

		// Handed out under the current parent, which changeParent may have changed.
		result.transform.SetParent(mParentObj);

		result.transform.position = initPos_;
		
		// Rotation is set relative to the parent, while position is set in world space.
		result.transform.localRotation = quat_;

		

		// With markAsActive_ false the object comes back inactive, and any DeactivateSelf4Pool
		// timer starts only when the caller enables it.
		result.SetActive(markAsActive_);
		
		return result;

	}
	

	public GameObject getObject(Vector3 initPos_, bool markAsActive_ = false)

	{

		GameObject result=null;

		refillIfNeed();

		result = mFirstQueue.Dequeue();

		mSecondList.Add (result);

		// Handed out under the current parent, which changeParent may have changed.
		result.transform.SetParent(mParentObj);

		result.transform.position = initPos_;

		result.SetActive(markAsActive_);

		return result;

	}

	

	/// <summary>

	/// 풀링데이타로 다시 돌려보낸다..

	/// </summary>

	public void deactiveObject(GameObject gameObj_)

	{
		if(gameObj_.activeSelf == true)
		{
			gameObj_.SetActive(false);
		}

		//처음 부모로 돌려보낸다.

		//부모가 달라졌다면..

		if(mDefaultParentObj != mParentObj)

		{

			gameObj_.transform.parent = mDefaultParentObj;

		}

		// gameObj_ must be one of this pool's handed-out objects, since the queue does not check
		// for duplicates.
		mFirstQueue.Enqueue(gameObj_);

		mSecondList.Remove (gameObj_);

	}

	#endregion

	

	#region utillity

	/// <summary>
	/// Unlike deactiveObject, this leaves returned objects under their current parent.
	/// </summary>
	public void deactiveAll()

	{

		GameObject targetObj = null;

		

		for(int i = 0; i < mSecondList.Count; i ++)

		{

			targetObj = mSecondList[i];

			

			targetObj.SetActive(false);

			

			mFirstQueue.Enqueue(targetObj);

		}

		

		// The list is cleared only after the loop, so indexing stays valid while iterating.
		mSecondList.Clear();

	}

	

	public void deactiveAll_withEachDeactiveCall(Action<GameObject> subDeactiveCall_)
	{

		GameObject targetObj = null;

		
		for(int i = 0; i < mSecondList.Count; i ++)
		{

			targetObj = mSecondList[i];
			// The callback runs before each object is deactivated, so it still sees the object
			// active.
			subDeactiveCall_.Invoke(targetObj);

			targetObj.SetActive(false);

			mFirstQueue.Enqueue(targetObj);

		}

		
		mSecondList.Clear();



	}

	

	public int activeObjectCount

	{

		get{

			return mSecondList.Count;

		}

	}

	

	public string debugMessage

	{

		get{

			// For example, eight idle and two handed-out copies give "Ready: 8, Out:2".
			return string.Format("Ready: {0}, Out:{1}", mFirstQueue.Count, mSecondList.Count);

		}

	}
	#endregion

}
