/*
 * Counts from min to max in steps of incVal, then wraps back to min; inc, ++ and the int cast all
 * act on the same now value.
 */
using UnityEngine;

public class IntAutoInc
{
	protected int min;
	protected int max;
	protected int incVal;
	
	// dynamic inc's var
	protected int now;
	
	public int Now
	{
		get { return now; }
	}
	
	public IntAutoInc(){}
	public IntAutoInc( int min_, int max_, int incVal_ = 1 )
	{
		set( min_, max_, incVal_ );
	}
	
	public void set( int min_, int max_, int incVal_ = 1 )
	{
		min = min_;
		max = max_;
		incVal = incVal_;
		now = min_;
	}
	
	public void inc()
	{
		now += incVal;
		// Example: min 0, max 5, step 2 yields 0, 2, 4, then 6 passes 5 and resets to 0.
		if( now > max )
		{
			now = this.min;
		}
	}
	
	public static IntAutoInc   operator   ++ (IntAutoInc tg_)
	{
		tg_.inc();
		return tg_;
	}
	
	public static explicit operator int( IntAutoInc tg_ )
	{
		return tg_.now;
	}
}
