/*
 * Static helpers used across the game: reparenting and clearing children, turning viewport corners
 * into world sizes for a camera, starting delayed, conditional and timed callbacks as coroutines
 * on a caller's MonoBehaviour, 2D raycasts, mapping a point seen by one camera into another
 * camera's view, weighted random index choice, and raw byte load and save under the persistent
 * data path. The class keeps no state of its own. The coroutine helpers run on the MonoBehaviour
 * passed in, so they stop if its GameObject is deactivated or it is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System.IO;

using UnityEngine.AI;

using DG.Tweening;
using UniRx;
using InAppPurchaseData;
using EnumCalc;
using Stores;

/// <summary>
/// A Collection of utility functions and delegates.
/// </summary>

public static class AppTools
{
	// I want to use "this" but returning values cant use subfunctions well..
	// without GameObject type but using like AppTools.AppendChild etc.
	#region Hierachy Functions (this)
	
	public static GameObject AppendChild( GameObject parent_, GameObject child_ )
	{
		// With a null argument nothing is reparented, and the child is still returned so calls can
		// be chained.
		if( child_ != null && parent_ != null )
		{
			Transform t = child_.transform;
			// Setting parent this way keeps the child's world position, so its local position
			// changes.
			t.parent = parent_.transform;
		}
		
		return child_;
	}

	public static GameObject AppendChildAndReset( GameObject parent_, GameObject child_ )
	{
		if( child_ != null && parent_ != null )
		{
			Transform t = child_.transform;
			t.parent = parent_.transform;
			// The child snaps to the parent's origin and orientation. Only the child's own layer
			// is copied; its descendants keep theirs.
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			child_.layer = parent_.layer;
		}
		
		return child_;
	}
	
	public static void destroyAllChildOf( Transform t )
	{
		bool iPlay = Application.isPlaying;
		
		// Destroy only takes effect at the end of the frame, so in play mode each child is
		// detached first to lower childCount; without that, the loop would never end.
		// DestroyImmediate removes the child at once.
		while ( t.childCount != 0 )
		{
			Transform child = t.GetChild( 0 );
			if( iPlay )
			{
				child.parent = null;
				GameObject.Destroy( child.gameObject );
			}
			else
			{
				GameObject.DestroyImmediate( child.gameObject );
			}
		}
	}
	#endregion

	#region Vector2 Funcions
	// Get vector to vector width ( both vectors are pivot from 0, 0 )
	public static float getWidth( Vector2 v1, Vector2 v2 )
	{
		// Example: x values -3 and 5 give 8; only absolute values are summed.
		return Mathf.Abs( v1.x ) + Mathf.Abs( v2.x );
	}
	
	// Get vector to vector height ( both vectors are pivot from 0, 0 )
	public static float getHeight( Vector2 v1, Vector2 v2 )
	{
		return Mathf.Abs( v1.y ) + Mathf.Abs( v2.y );
	}	
	#endregion
	
	// merged from Game.cs ( I think It can exist not only in Game.cs )
	#region Assertions
	public static void assert( bool condition )
	{
		if( !condition )
		{
			// Throws a plain Exception with no message.
			throw new System.Exception();
		}
	}
	#endregion
	
	#region Rect
	public static Vector4 getScreenRect( Camera baseCamera_, GameObject baseObject_ )
	{
		// The depth is the gap between the absolute z values of object and camera. The result is
		// (left, top, right, bottom) built from the viewport corners (0,0) and (1,1) at that
		// depth.
		float dist = Mathf.Abs( baseObject_.transform.position.z ) - Mathf.Abs( baseCamera_.transform.position.z );
		
		Vector3 v = new Vector3( 0f, 0f, dist );
		Vector3 p1 = baseCamera_.ViewportToWorldPoint( v );
		v.Set( 1f, 1f, dist );
		Vector3 p2 = baseCamera_.ViewportToWorldPoint( v );

		return new Vector4( p1.x, p2.y, p2.x, p1.y );
	}
	#endregion
	
	#region Camera (this)
	public static Vector3 getScaleForPerspectiveCamera( Camera targetCamera_, Vector3 targetPos_, float zSiz_ )
	{
		float dist = Vector3.Distance( targetPos_, targetCamera_.transform.position );
		// 해당 좌표로 부터 중앙까지의 거리를 구한다.
		dist -= zSiz_ * 0.5f;
		
		Vector3 v = new Vector3( 0f, 0f, dist );
		Vector3 p1 = targetCamera_.ViewportToWorldPoint( v );
		v.Set( 1f, 1f, dist );
		Vector3 p2 = targetCamera_.ViewportToWorldPoint( v );
		
		return new Vector3( Mathf.Abs( p1.x - p2.x ), Mathf.Abs( p1.y - p2.y ), zSiz_ );
	}
	
	public static Vector3 getScaleForPerspectiveCamera( Camera targetCamera_, GameObject targetObject_ )
	{
		return getScaleForPerspectiveCamera( targetCamera_, targetObject_.transform.position, targetObject_.transform.localScale.z );
	}
	
	public static void setScaleForPerspectiveCamera( Camera targetCamera_, GameObject targetObject_ )
	{
		Vector3 v3 = getScaleForPerspectiveCamera( targetCamera_, targetObject_.transform.position, targetObject_.transform.localScale.z );
		
		targetObject_.transform.localScale = v3;
		// After scaling, the object is centred on the camera's x and y while keeping its own z.
		targetObject_.transform.position = new Vector3( targetCamera_.transform.position.x, targetCamera_.transform.position.y, targetObject_.transform.position.z );
	}
	#endregion
  
	#region this
	public static IEnumerator CRT_waitThenCallback( float time, System.Action callback )
	{
		// WaitForSeconds counts scaled time, so with Time.timeScale 0 the callback is held back.
		yield return new WaitForSeconds( time );
		callback();
	}

	public static void waitThenCallback( MonoBehaviour behavior_, float time, System.Action callback )
	{
		// The Coroutine is not returned, so the wait can only be stopped by stopping every
		// coroutine on behavior_.
		behavior_.StartCoroutine( CRT_waitThenCallback( time, callback ) );
	}
	#endregion

	public static IEnumerator CRT_waitThenCallback( float time, System.Action<float> callback, float _param )
	{
		yield return new WaitForSeconds( time );
		callback( _param );
	}
	
	public static void waitThenCallback( MonoBehaviour behavior_, float time, System.Action<float> callback, float _param )
	{
		behavior_.StartCoroutine( CRT_waitThenCallback( time, callback, _param ) );
	}

	public static IEnumerator CRT_conditionSatisfactionThenCallback( System.Func<bool> condition, System.Action callback )
	{
		while( true )
		{
			// The condition is tested before the first yield, so if it already holds, the callback
			// runs inside the StartCoroutine call.
			if( condition() )
				break;
			
			yield return null;
		}
		
		callback();
	}

	public static void conditionSatisfactionThenCallback( MonoBehaviour behavior_, System.Func<bool> condition, System.Action callback )
	{
		behavior_.StartCoroutine( CRT_conditionSatisfactionThenCallback( condition, callback ) );
	}

	public static IEnumerator CRT_conditionSatisfactionThenCallback( System.Func<bool> condition, System.Action<float> callback, float _param )
	{
		while( true )
		{
			if( condition() )
				break;
			
			yield return null;
		}
		
		callback( _param );
	}

	public static void conditionSatisfactionThenCallback( MonoBehaviour behavior_, System.Func<bool> condition, System.Action<float> callback, float _param )
	{
		behavior_.StartCoroutine( CRT_conditionSatisfactionThenCallback( condition, callback, _param ) );
	}
	
	/// <summary>
	/// Has the same body as the parameterless CRT_waitThenCallback.
	/// </summary>
	public static IEnumerator TCRT_waitThenCallback( float time, System.Action callback )
	{
		yield return new WaitForSeconds( time );
		callback();
	}

	public static void TwaitThenCallback( MonoBehaviour behavior_, float time, System.Action callback )
	{
		behavior_.StartCoroutine( TCRT_waitThenCallback( time, callback ) );
	}

	// 기간동안 지정된 기능 반복
	public static IEnumerator CRT_DurationTimeCallback( float time, System.Action callback )
	{
		float _totalTime = 0;

		while( _totalTime < time )
		{
			// Time is added before each call, so the callback runs in the starting frame and then
			// once per frame. A time of 0 or less means no calls, and 0.1 seconds at 60 fps gives
			// roughly six.
			_totalTime += Time.deltaTime;
			callback();
			yield return null;
		}
	}

	public static Coroutine DurationTimeCallback( MonoBehaviour behavior_, float time, System.Action callback )
	{
		return behavior_.StartCoroutine( CRT_DurationTimeCallback( time, callback ) );
	}

	// 기간 동안 지정된 기능을 하거나 ... 기간이 지난 후에 지정된 기능을 한다.
	public static IEnumerator CRT_DurationTimeCallback( float time, System.Action callback, System.Action endcallback )
	{
		float _totalTime = 0;
		
		while( _totalTime < time )
		{
			_totalTime += Time.deltaTime;
			callback();
			yield return null;
		}

		// Runs only if the loop finishes; stopping the returned Coroutine early skips it.
		endcallback();
	}

	public static Coroutine DurationTimeCallback( MonoBehaviour behavior_, float time, System.Action callback , System.Action endcallback)
	{
		return behavior_.StartCoroutine( CRT_DurationTimeCallback( time, callback, endcallback ) );
	}

	#region Phisical Functions
	public static RaycastHit2D RayHit2D( Vector2 _startPos, Vector2 _dir, float _distance, int _layerMask )
	{
		Ray2D _tmpRay = new Ray2D( _startPos, _dir );
		// Hits only colliders in _layerMask within _distance. When nothing is hit, the result's
		// collider is null.
		return Physics2D.Raycast( _tmpRay.origin, _tmpRay.direction, _distance, _layerMask );
	}

	public static RaycastHit2D[] RayHits2D( Vector2 _startPos, Vector2 _dir, ContactFilter2D _filter, int _colliNum, float _distance )
	{
		Ray2D _tmpRay = new Ray2D( _startPos, _dir );
		// The array always has _colliNum slots and the hit count from Raycast is not kept, so
		// slots past the last hit have a null collider and callers test each entry.
		RaycastHit2D[] _tmpHits = new RaycastHit2D[ _colliNum ];
		Physics2D.Raycast( _tmpRay.origin , _tmpRay.direction, _filter, _tmpHits, _distance );
		return _tmpHits;
	}
	#endregion
	
	#region 2D 3D Function change 
	public static Vector3 changePosition2DTo3D( Camera cam2D_, GameObject obj2D_, Camera cam3D_, GameObject obj3D_ )
	{
		// The z gap serves as view depth. Example: camera at z -10 and target at z 0 give 10, and
		// a pivot at viewport (0.5, 0.5) maps to the point 10 units ahead at the view's centre.
		float dist = obj3D_.transform.position.z - cam3D_.transform.position.z;
		Vector3 v2 = cam2D_.WorldToViewportPoint( obj2D_.transform.position ); // 유효 범위가 0~1 사이
		Vector3 v3 = cam3D_.ViewportToWorldPoint( new Vector3( v2.x, v2.y, dist ) );
		return v3;
	}

	public static Vector3 changePosition2DTo3D( Camera cam2D_, Vector3 obj2D_, Camera cam3D_, Vector3 obj3D_ )
	{
		// Does the same with bare positions: only obj3D_.z is used from the 3D position.
		float dist = obj3D_.z - cam3D_.transform.position.z;
		Vector3 v2 = cam2D_.WorldToViewportPoint( obj2D_ ); // 유효 범위가 0~1 사이
		Vector3 v3 = cam3D_.ViewportToWorldPoint( new Vector3( v2.x, v2.y, dist ) );
		return v3;
	}

	public static Vector3 changePosition2DTo3D( Camera cam2D_, Camera cam3D_, Vector3 obj2D_, float zPosition )
	{
		// Does the same with the target depth given directly as a world z.
		float dist = zPosition - cam3D_.transform.position.z;
		Vector3 v2 = cam2D_.WorldToViewportPoint( obj2D_ ); // 유효 범위가 0~1 사이
		Vector3 v3 = cam3D_.ViewportToWorldPoint( new Vector3( v2.x, v2.y, dist ) );
		return v3;
	}
	#endregion

	#region platform
	[System.Obsolete( "Useless method" )]
	public static bool isSmartPhoneDevice()
	{
		// True only in iOS and Android players; the editor returns false.
		return ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android );
	}
	#endregion
	
	// Random Function
	#region randomChoice
	// returns a random index, each with probability proportional to its relative chance:
	public static int randomChoose( float[] probs )
	{
		float total = 0;
		int j;

		// Weights need not sum to 1; each is compared against a point in 0..total.
		for( j = 0; j < probs.Length; j++ )
		{
			total += probs[j];
		}
		
		float randomPoint = UnityEngine.Random.value * total;  // NOTE: 0 <= value < total

		for ( int i = 0; i < probs.Length; i++ )
		{
			// Example: weights {1, 3} give total 4, and a point of 2.5 fails 2.5 < 1, becomes 1.5,
			// passes 1.5 < 3 and returns 1, so index 1 wins three times in four. Zero weights are
			// never matched here.
			if ( randomPoint < probs[i] ) {
				return i;
			} else {
				randomPoint -= probs[i];
			}
		}
		
		// Unity's Random.value can return 1, putting the point at total, and all-zero weights
		// leave the point at 0; both fall through to the last index. An empty array returns -1.
		return probs.Length - 1; 
	}

	public static int randomChoose( float[] probs, int startIdx, int endIdx )
	{
		float total = 0;
		int j;
		
		// Both ends are inclusive, and indices outside the range are ignored.
		for( j = startIdx; j <= endIdx; j++ )
		{
			total += probs[j];
		}
		
		float randomPoint = UnityEngine.Random.value * total;  // NOTE: 0 <= value < total
		
		for ( int i = startIdx; i <= endIdx; i++ )
		{
			if ( randomPoint < probs[i] ) {
				return i;
			} else {
				randomPoint -= probs[i];
			}
		}
		
		return endIdx;
	}
	#endregion
	
	#region memeber developments
	public static string memeberNameToString<T>( Expression<Func<T>> expr )
	{
		// The lambda body must be a member access, so () => player.score yields "score"; any other
		// body makes the cast throw.
		var body = ((MemberExpression)expr.Body);
		return body.Member.Name;
	}
	#endregion
	
	#region animation curves
	public static void copyAnimationCurve_AsNew( ref AnimationCurve src_, out AnimationCurve dst_ )
	{
		// The curve is built from the source's key array, so later edits to dst_ do not reach
		// src_.
		dst_ = new AnimationCurve( src_.keys );
		dst_.preWrapMode = src_.preWrapMode;
		dst_.postWrapMode = src_.postWrapMode;
	}
	#endregion
	
	#region Json
	public static object[] readJSONFromResource( string resName_ )
	{
		TextAsset ta = Resources.Load( resName_ ) as TextAsset;
		if( ta != null )
		{
			string jsonStr = ta.text;
			if( jsonStr.Length > 0 )
			{
				// Element 0 is the success flag and element 1 the text, which exists only on
				// success. A missing or empty asset returns just {false}.
				return new object[2]{true, jsonStr};
			}
		}
			
		return new object[1]{false};		
	}
	#endregion
	
	#region saving
	public static byte[] Load( string fileName )
	{
		// Null covers both the WebGL case and a missing file.
		if( Application.platform == RuntimePlatform.WebGLPlayer )
		{
			// no need for the webpage
			return null;
		}
		
		string path = Application.persistentDataPath + "/" + fileName;

		if( File.Exists( path ) )
		{
			return File.ReadAllBytes( path );
		}
		
		return null;
	}
	
	public static bool Save( string fileName, byte[] bytes )
	{
		if( Application.platform == RuntimePlatform.WebGLPlayer )
		{
			// no need for the webpage
			return false;
		}
		
		string path = Application.persistentDataPath + "/" + fileName;
		
		// A null array deletes any existing file and still reports success.
		if( bytes == null )
		{
			if( File.Exists( path ) )
			{
				File.Delete( path );
			}
			return true;
		}
		
		FileStream file = null; 
		try 
		{ 
			// File.Create truncates an existing file. A failure to create is logged and returns
			// false.
			file = File.Create( path ); 
		} 
		catch( Exception ex ) 
		{ 
			Debug.LogError( ex.Message ); 
			return false; 
		} 
		
		// An I/O error while writing throws to the caller; the file is closed either way.
		try
		{
			file.Write( bytes, 0, bytes.Length );
		}
		finally
		{
			file.Close();
		}
		
		return true;
	}
	#endregion
	
	#region dictionary get
	public static TValue GetValue<TKey,TValue>( this IDictionary<TKey,TValue> self, TKey key, TValue defaultValue = default(TValue) )
	{
		TValue value;
		// A missing key returns defaultValue and adds no entry; for an int value with no default
		// given, that is 0.
		return self.TryGetValue( key, out value ) ? value : defaultValue; 
	}
	#endregion

	public class NGUI_Button
	{
		public static EventDelegate makeEventDele( MonoBehaviour _target, string _methodName, EventDelegate.Parameter[] _param = null  )
		{
			EventDelegate _dele = new EventDelegate( _target, _methodName );

			if( _param != null )
			{		
				for( int i=0; i<_param.Length; i++ )
				{
					// Copies the supplied parameters by index into the delegate's parameters
					// array.
					_dele.parameters[i] = _param[i];
				}
			}
			
			return _dele;
		}

		public static EventDelegate.Parameter makeParam( UnityEngine.Object _value, Type _type )
		{
			// Binds the parameter to an object reference and the type the target method expects.
			EventDelegate.Parameter p = new EventDelegate.Parameter();
			p.obj = _value;
			p.expectedType = _type;
			return p;
		}
	}
}
