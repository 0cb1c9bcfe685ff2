/*
 * Tracks a time limit against Time.time, leaving paused spans out of the elapsed time. start
 * records the start time and clears pause data. isEnd compares elapsed time, minus paused time,
 * with the limit, and by default stops the check once the limit is passed.
 */
using UnityEngine;

public class TimeOutCheck
{
	private  float timeLimit;
	
	private float savedTime;
	
	private bool isStarted;


	public bool useUnscaleTime = false;
	
	protected float mPausedStartedTime = 0.0f;
	protected float mTotalMissingTime = 0.0f;
	
	public  TimeOutCheck()
	{
		
	}
	
	public  TimeOutCheck(float limitTime_)
	{
		setLimitTime(limitTime_);
	}
	
	public bool isActive()
	{
		return isStarted;
	}
	
	public void setLimitTime(float limitTimebySec_)
	{
		timeLimit = limitTimebySec_;
	}
	
	
	public void appendLimitTime(float exapndedTimeSec_)
	{
		timeLimit += exapndedTimeSec_;
	}
	
	
	public void start()
	{
		savedTime = Time.time;
		mTotalMissingTime = 0f;
		mPausedStartedTime = 0.0f;
		isStarted = true;
	}
	
	public void restart()
	{
		start ();
	}
	
	public void stop()
	{
		isStarted = false;
		savedTime = 0.0f;
		mTotalMissingTime = 0.0f;
		mPausedStartedTime = 0.0f;
	}


	public void pause(bool pauseNow_)
	{
		if (pauseNow_) {

			mPausedStartedTime = Time.time;
		}
		else
		{
			// A zero pause start means no pause is open, so a second unpause adds nothing.
			if(mPausedStartedTime > 0.0f)
			{
				mTotalMissingTime += Time.time - mPausedStartedTime;
				mPausedStartedTime = 0.0f;
			}
		}
	}
	
	public bool isEnd(bool stopChecking_ = true)
	{
		if(isStarted == false)
			return false;


		float nowTime = Time.time;

		// Example: started at 10 s, paused for 3 s, limit 5 s; at 18.5 s the elapsed time is 5.5,
		// so the limit is passed.
		if (nowTime - savedTime - mTotalMissingTime > timeLimit) 
		{
			
			
			if(stopChecking_)
			{
				isStarted = false;
			}
			
			
			
			
			return true;
		}

		return false;
		
	}
	
	public float getDeltaTime()
	{
		// Past the limit this returns 0 rather than the full time; isEnd(false) keeps the check
		// running.
		if(isEnd(false))
		{
			return 0.0f;
		}

		return Time.time - savedTime - mTotalMissingTime;
	}
	
	public float getMaxTime()
	{
		return timeLimit;
	}
	
	
	public float getPercent()
	{
		// This ignores isStarted and measures from whatever start time was last set.
		return Mathf.Clamp01((Time.time - savedTime - mTotalMissingTime)/ timeLimit);
	}
}
