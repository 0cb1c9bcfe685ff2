/*
 * Cycles this object's sprite through frames, on a SpriteRenderer if one is present and otherwise
 * on a UI2DSprite, optionally rescaling at random. The renderers are looked up lazily in
 * UpdateSprite, so the enabling step in change has no effect on the first call.
 */
using UnityEngine;


#region RandomSpriteSelector
public class RandomSpriteSelector : MonoBehaviour
{
	public bool		randomScale = false;

	public Sprite[]	frames	=	null;

	SpriteRenderer	mUnitySprite	=	null;
	UI2DSprite		mNguiSprite		=	null;
	
	int				mIndex	=	0;

	System.Action	callWhenFinish = null;

	void Start()
	{
		mIndex = 0;
	}


	public void change(System.Action callMeWhenFinish_)
	{
		if( frames != null && frames.Length > 0 )
		{
			// The index advances before drawing, so with 3 frames successive calls show frames 1,
			// 2, 0, 1; with one frame it stays at 0.
			mIndex++;
	
			if( mIndex < 0 || mIndex >= frames.Length ) // 좀 이상하나 frame 이 음수일수도 있는건지?
			{
				mIndex = 0;
			}
			
			this.enabled = true;
			
			if( mUnitySprite != null )
			{
				mUnitySprite.enabled = true;
			}
			else if( mNguiSprite != null )
			{
				mNguiSprite.enabled = true;
			}
			
			UpdateSprite();

            // A non-null argument replaces the stored callback; a null argument reuses the last
            // one stored.
            if(callMeWhenFinish_!=null)
                callWhenFinish = callMeWhenFinish_;

            // The sprite is shown at once, so the change has finished here.
            if(callWhenFinish!=null)
                callWhenFinish();
		}
	}

	void UpdateSprite()
	{
		if (mUnitySprite == null && mNguiSprite == null)
		{
			mUnitySprite	=	GetComponent<SpriteRenderer>();
			mNguiSprite		=	GetComponent<UI2DSprite>();

			if(mUnitySprite == null && mNguiSprite == null)
			{
				Debug.LogWarning("SpriteRenderer or UI2DSprite need.");
				this.enabled = false;

				return;
			}
		}

		if( mUnitySprite != null )
		{
			mUnitySprite.sprite = frames[mIndex];
		}
		else if( mNguiSprite != null )
		{
			mNguiSprite.nextSprite = frames[mIndex];
		}

		#region 로컬스케일 주기
		if (randomScale)
		{
			// Random.value lies in 0..1, so the scale lands between 0.75 and 2.25.
			gameObject.transform.localScale = Vector3.one * ((0.5f + Random.value) * 1.5f);
		}
		#endregion
	}
}


#endregion
