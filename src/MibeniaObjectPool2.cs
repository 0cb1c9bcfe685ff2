/*
 * Keeps one sub-pool per prefab, keyed by the prefab's name, and creates a sub-pool the first time
 * a prefab is requested. Objects handed out by getObject get a DeactivateSelf4Pool component that
 * points back to this pool, so they can return themselves later. Returning looks up the sub-pool
 * by the object's own name. The sub-pool sets that name to the prefab's name, so an object renamed
 * after hand-out matches no pool and is not taken back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
public class MibeniaObjectPool2  {
	

	protected Dictionary<string, MibeniaObjectSubPool2> mPoolList;

	protected Transform mDefaultTransform;

	

	public MibeniaObjectPool2(Transform defaultTransform_)
	{
		mDefaultTransform = defaultTransform_;

		mPoolList = new Dictionary<string, MibeniaObjectSubPool2>();
	}

	public void setDefaultParent(Transform defaultTransform_)

		{

			mDefaultTransform = defaultTransform_;

		}



	public void clear()

		{

			mPoolList.Clear();

		}
	
	public void addNewPool(GameObject prefab_, Transform defaultParent_, int maxCount_ = 10)

	{

		if(prefab_ == null) return;

		

		MibeniaObjectSubPool2 pool = new MibeniaObjectSubPool2(defaultParent_, prefab_, maxCount_);

		

		// Add throws if a pool with this prefab name already exists, which is why the other
		// methods check ContainsKey before calling here.
		mPoolList.Add(prefab_.name, pool);

	}
	
	public bool hasPool(GameObject prefab_)

	{

		return mPoolList.ContainsKey(prefab_.name);

	}

	

	public void changeParent(GameObject prefab_, Transform newParent_, bool changeOrigin_ = false)

	{

		if(!mPoolList.ContainsKey(prefab_.name))
		{
			// A missing pool is created under the new parent, with the default size of 10, so that
			// parent also becomes its default parent.
			addNewPool(prefab_, newParent_);	
		}

		mPoolList[prefab_.name].changeParent(newParent_, changeOrigin_);

	}

	public GameObject getObject(GameObject prefab_, Vector3 initPos_, Quaternion quat_, bool markAsActive_ = false)

	{

		//키값이 없다면 넣어준다.

		if(!mPoolList.ContainsKey(prefab_.name))
		{

			addNewPool(prefab_, mDefaultTransform);

		}
		
		GameObject newObj = mPoolList[prefab_.name].getObject(initPos_, quat_, markAsActive_);

		// An existing component from the prefab is reused, so the prefab's own deactivateTime
		// stays in effect; otherwise the added one uses the 2-second default.
		DeactivateSelf4Pool deactSelf = newObj.GetComponent<DeactivateSelf4Pool>();

		if (deactSelf == null)
			deactSelf = newObj.AddComponent<DeactivateSelf4Pool>();

		deactSelf.objectPool = this;

		return newObj;

	}

	

	public GameObject getObject(GameObject prefab_, Vector3 initPos_, bool markAsActive_ = false)

	{

		//키값이 없다면 넣어준다.

		if(!mPoolList.ContainsKey(prefab_.name))
		{

			addNewPool(prefab_, mDefaultTransform);

		}
		
		GameObject newObj = mPoolList[prefab_.name].getObject(initPos_, markAsActive_);

		DeactivateSelf4Pool deactSelf = newObj.GetComponent<DeactivateSelf4Pool>();

		if(deactSelf == null)
			deactSelf = newObj.AddComponent<DeactivateSelf4Pool>();

		deactSelf.objectPool = this;

		return newObj;

	}

	

	public void deactiveObject(GameObject gameObj_)

	{

		// The lookup is by object name, and a name with no pool is ignored without error.
		if(mPoolList.ContainsKey(gameObj_.name))
		{

			mPoolList[gameObj_.name].deactiveObject(gameObj_);

		}

	}
	
	public void deactiveAllObject(GameObject gameObj_)

	{

		if(mPoolList.ContainsKey(gameObj_.name))
		{

			mPoolList[gameObj_.name].deactiveAll();

		}

	}

	public void deactiveAllObject_withEachDeactiveCall(GameObject gameObj_, Action<GameObject> subDeactiveCall_)

	{

		if(mPoolList.ContainsKey(gameObj_.name))
		{

			mPoolList[gameObj_.name].deactiveAll_withEachDeactiveCall(subDeactiveCall_);

		}

	}

	

	/// <summary>
	/// Returns the handed-out objects of every sub-pool, whatever prefab they came from.
	/// </summary>
	public void deactiveAllObjectInQuene()

	{

		foreach(KeyValuePair<string, MibeniaObjectSubPool2> kv in mPoolList)
		{

			kv.Value.deactiveAll();

		}

	}

	

	public int activeObjectCount(GameObject gameObj_)

	{

		if(mPoolList.ContainsKey(gameObj_.name))
		{

			return mPoolList[gameObj_.name].activeObjectCount;

		}

		

		// Zero is also the answer when no pool exists for that name.
		return 0;

	}

	

	public string debugMessage(GameObject gameObj_)

	{

		if(mPoolList.ContainsKey(gameObj_.name))
		{

			return mPoolList[gameObj_.name].debugMessage;

		}

		

		return string.Empty;

	}



	public string debugMessage()

	{

		// Each pool adds one line of the form "[name]Ready: n, Out:m".
		StringBuilder builder = new StringBuilder(512);

		builder.Append("ObjectPool Data:\n");

		foreach(KeyValuePair<string, MibeniaObjectSubPool2> kv in mPoolList)
		{
			builder.Append("[");

			builder.Append(kv.Key.ToString());

			builder.Append("]");

			builder.Append(kv.Value.debugMessage);

			builder.Append("\n");

		}

		return builder.ToString();
	}

}
