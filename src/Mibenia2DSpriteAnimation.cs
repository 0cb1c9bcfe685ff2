using System;
using UnityEngine;

/** @class Mibenia2DSpriteAnimation
 *  @brief Simple animation to change sprite in spriterenderer or ui2dsprite(ngui) */
public class Mibenia2DSpriteAnimation : MonoBehaviour
{
	/// <summary>Loop playing</summary>
	public bool loop;
	/// <summary>Play automatically on start</summary>
	public bool autoPlay;
	/// <summary>Sprites used to animation.</summary>
	public Sprite[] frames;
	/// <summary>SpriteRenderer cached</summary>
	private SpriteRenderer mUnitySprite;
	/// <summary>UI2DSprite(ngui) cached</summary>
	private UI2DSprite mNguiSprite;
	/// <summary>Index of current sprite on frames param.</summary>
	private int mIndex = 0;
	/// <summary>Change time</summary>
	private float mUpdate;
	/// <summary>Delegate to call when it finish once playing</summary>
	private Action callWhenFinish;

	// 플레이 제어...
	[SerializeField] protected int framerate = 24;
	/// <summary>Time scale 값에 대한 무시 여부,</summary>
	public bool ignoreTimeScale = true;
	/// <summary>비활성상태에서 감추기 옵션</summary>
	public bool hideSpriteBeforePlay = true;
	/// <summary>Animation speed. is 0, it will not change automatically, but can be manually</summary>
	public int Gframerate
	{
		// Gframerate and framesPerSecond both read and write the same framerate field.
		get{return framerate;}
		set{framerate = value;}
	}

	/// <summary>Index getter of current sprite(frame)</summary>
	public int GIndex
	{
		get{return mIndex;}
	}

	/// <summary>Index setter of current sprite(frame)</summary>
	public int SIndex
	{
		// The value is not range-checked, and UpdateSprite indexes frames with it. Keep it within
		// 0..frames.Length-1.
		set{mIndex = value;}
	}
	
	/// <summary>If this property is false, animation is stop</summary>
	public bool isPlaying { get { return enabled; } }
	
	/// <summary>Animation speed. It can be set negative, in this case animation will play backwards.</summary>
	public int framesPerSecond
	{
		get { return framerate; }
		set { framerate = value; }
	}
	
	public void Play(Action callMeWhenFinish_)
	{
		if (frames != null && frames.Length > 0)
		{
			// On a non-looping restart, if the next step would leave the array, rewind to the
			// start for the current direction. With 4 frames, index 3 and framerate 24, temp is 4,
			// so the index resets to 0.
			if (!enabled && !loop)	// 단방향으로만 플레이 하므로, 새로 플레이될 때 끝점에 도달하지 않았을 시, anim의 framerate 음수 여부로 시작점 선택..
			{
				int temp = framerate <= 0 ? mIndex - 1 : mIndex + 1;
				
				if (temp < 0 || temp >= frames.Length)
					mIndex = framerate >= 0 ? 0 : frames.Length - 1;
			}

			// Passing null keeps any callback that was set earlier.
			if (null != callMeWhenFinish_)
				callWhenFinish = callMeWhenFinish_;

			enabled = true;

			if (mUnitySprite != null)
				mUnitySprite.enabled = true;
			else if (mNguiSprite != null)
				mNguiSprite.enabled = true;

			// Shows the current frame immediately and schedules when the next one is due.
			UpdateSprite();
		}
	}
	
	/// <summary>Pause the animation.</summary>
	public void Pause()
	{
		enabled = false;
	}
	
	/// <summary>Reset the animation to the beginning.</summary>
	public void ResetToBeginning()
	{
		// frames must be non-null here. It is not checked.
		mIndex = (framerate >= 0) ? 0 : (frames.Length - 1);
		UpdateSprite();
	}
	
	/// <summary>해당 컴포넌트 실행 전 초기화 작업</summary>
	void Awake()
	{
		if (null != mUnitySprite )
			mUnitySprite.enabled = false;
		else if ( null != mNguiSprite )
			mNguiSprite.enabled = false;
	}

	void OnEnable()
	{
		// If only one of the two components exists, this lookup runs again on every enable.
		if (null == mUnitySprite || null == mNguiSprite)
		{
			mUnitySprite = GetComponent<SpriteRenderer>();
			mNguiSprite = GetComponent<UI2DSprite>();
		}
	}
	
	// Use this for initialization
	void Start()
	{
		if (this.autoPlay)	Play(null);
		else
		{
			// Without autoPlay, the component stays disabled, and Update does not run until Play.
			enabled = false;

			if (hideSpriteBeforePlay)
			{
				if (null != mUnitySprite )
					mUnitySprite.enabled = false;
				else if ( null != mNguiSprite )
					mNguiSprite.enabled = false;
			}
		}
	}
    
	/// <summary>Update animation.</summary>
	void Update ()
	{
		if (this.frames == null || frames.Length == 0)
		{
			enabled = false;
		}
		else if (framerate != 0)
		{
			// NGUI RealTime is unscaled, so with ignoreTimeScale the animation keeps running while
			// Time.timeScale is 0.
			float currTime = this.ignoreTimeScale ? RealTime.time : Time.time;
			
			// Advances at most one frame per Update, even if several intervals have passed.
			if (mUpdate < currTime)
			{
				mUpdate = currTime;
				
				int tempIdx = framerate < 0 ? (mIndex - 1) : (mIndex + 1);
				
				if (!loop)
				{
					// A non-looping run stops when the next index would leave the array. mIndex
					// stays on the last frame shown, the callback fires, and the sprite is hidden
					// unless the callback played again.
					if (tempIdx < 0 || tempIdx >= frames.Length)
					{
						enabled = false;
						onEndOfSingleAnimation();
						return;
					}
				}
				
				// Wraps the index into range for looping, so -1 with 4 frames becomes 3.
				mIndex = NGUIMath.RepeatIndex(tempIdx, frames.Length);
				UpdateSprite();

			} // end if the current time is passed.
		}// end if framerate not 0

	}
	
	/// <summary>Update sprite display</summary>
	void UpdateSprite()
	{
		// Looks the components up again if OnEnable found none. Warns and stops if neither exists.
		if ( null == mUnitySprite && null == mNguiSprite )
		{
			mUnitySprite = GetComponent<SpriteRenderer>();
			mNguiSprite = GetComponent<UI2DSprite>();

			if ( null == mUnitySprite && null == mNguiSprite )
			{
				UnityEngine.Debug.LogWarning("SpriteRenderer or UI2DSprite need.");
				enabled = false;
				return;
			}
		}

		float currTime = ignoreTimeScale ? RealTime.time : Time.time;
		
		if (framerate != 0)
		{
			// The interval is 1/|framerate|, so 24 or -24 gives about 0.0417 s.
			mUpdate = currTime + Mathf.Abs(1.0f / (float)framerate);
		}
		
		// If both components are present, the SpriteRenderer takes priority.
		if ( null != mUnitySprite )
		{
			mUnitySprite.sprite = frames[mIndex];
		}
		else if ( null != mNguiSprite )
		{
			mNguiSprite.nextSprite = frames[mIndex];
		}

	}

	/// <summary> 단일 플레이인 경우, 플레이가 끝났을때 실행될 함수 </summary>
	void onEndOfSingleAnimation()
	{
		// callback 전달
		if (null != callWhenFinish)
		{
			// The callback is cleared before it fires, so it runs once per Play that set it, and one
			// that a Play inside it sets is kept.
			Action call = callWhenFinish;
			callWhenFinish = null;
			call();
		}
		
		// sprite를 감춘다. A callback that played the animation again keeps it shown.
		if (enabled)
			return;
		if (null != mUnitySprite)
			mUnitySprite.enabled = false;
		else if (null != mNguiSprite)
			mNguiSprite.enabled = false;

	}

}
