/*
 * Sets up Firebase for a Unity app through one persistent GameObject that holds this component,
 * which other code reaches through the static inst. init creates or reuses that object, then
 * firebase_Init checks the SDK dependencies, fixing them asynchronously if needed, before
 * init_AllParts runs. init_AllParts enables analytics collection, starts anonymous sign-in and
 * requests a Remote Config fetch. A successful sign-in leads to the second analytics step, and a
 * successful fetch activates the values and copies the ad settings into gameConfig.opt. Auth event
 * handlers keep a per-app user cache and the latest ID token.
 */
#define ENABLE_LOG

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.RemoteConfig;
using UnityEngine;


//--------------------------------------------------------------------------------
// Firebase 미사용시, 이 파일을 제외 시킬 것

public class FirebaseUtil : MonoBehaviour
{

	/// <summary>
	/// Awake and OnEnable set this to whichever instance woke last, and init then points it at the
	/// component on the persistent object.
	/// </summary>
	public static FirebaseUtil inst;



	//-------------------------
	void Awake()
	{
		inst = this;
	}

	void OnEnable()
	{
		inst = this;
	}



	//================================================================================
	public static void init()
	{
		// A new object is made when the name lookup fails or the static reference is null.
		// GameObject.Find sees only active objects, so an inactive one also leads to a fresh
		// object.
		if( GameObject.Find(fbObjectName) == null || fbGameObject == null ) {
			fbGameObject = new GameObject( fbObjectName );
			// DontDestroyOnLoad keeps the object, and with it the auth handlers and cached state,
			// alive across scene loads.
			DontDestroyOnLoad( fbGameObject );
		}
		
		// Reusing an existing component means repeated init calls do not stack several
		// FirebaseUtil components on one object.
		inst = fbGameObject.GetComponent<FirebaseUtil>();
		if( inst == null ) {
			inst = fbGameObject.AddComponent<FirebaseUtil>();
		}
		
		inst.firebase_Init();
		
		// This is set as soon as firebase_Init returns, so it can be true while the dependency
		// fix, sign-in and fetch are still in flight.
		inited = true;
	}

    //-------------------------
	protected DependencyStatus mDepStatus = DependencyStatus.UnavailableOther;
	
	private FirebaseAuth        mAuth;
	private FirebaseAuth        mOtherAuth;
	private FirebaseUser        mUser;

    /// <summary>
    /// Maps a FirebaseApp name to the last user seen for that app. auth_onAuthStateChanged compares
    /// against this entry to tell a sign-in from a sign-out.
    /// </summary>
    private Dictionary<string, FirebaseUser> mUserByAuth = new Dictionary<string, FirebaseUser>();
    private string displayName = String.Empty;

	/// <summary>
	/// Holds the first 50 characters of the ID token, which is the form written to the log, while
	/// mFullToken keeps the whole token.
	/// </summary>
	private string              mTokenAsID;
	private string              mFullToken;
	private AppOptions          mOtherAuthOptions;
	private bool                fetchingToken = false;


    const string fbObjectName = "_firebase_";
	public static bool inited = false;
	public static GameObject fbGameObject;


	void firebase_Init()
	{		
		mDepStatus = FirebaseApp.CheckDependencies();
		
		if( mDepStatus != DependencyStatus.Available ) {
			// The continuation checks the dependencies again after the fix attempt. Only an
			// Available result goes on to init_AllParts; any other status is just logged.
			FirebaseApp.FixDependenciesAsync().ContinueWith( task => {
				mDepStatus = FirebaseApp.CheckDependencies();
				
				if( mDepStatus == DependencyStatus.Available ) {
					init_AllParts();
				}
				else {
					uiReact.applog( "Could not resolve all Firebase dependencies: " + mDepStatus );
				}
			});
		}
		else {
			init_AllParts();
		}
	}

    //---------------------------------
	// 모두 init 한다. 
	//---------------------------------
	void init_AllParts()
	{
		// Analytics collection is enabled before sign-in starts, because the sign-in continuation
		// calls init_Analytics_Step2 to set user properties.
		init_Analytics_Step1();
		init_Auth();
		init_RemoteConfig();
	}



	//================================================================================
	//  Auth 
	//================================================================================
	void init_Auth()
	{
		uiReact.applog( "firebase: Setting up Firebase Auth." );
		mAuth                    = FirebaseAuth.DefaultInstance;
		// Removing each handler before adding it means a second init_Auth call does not subscribe
		// the same handler twice.
		mAuth.StateChanged       -= auth_onAuthStateChanged;
		mAuth.StateChanged       += auth_onAuthStateChanged;
		mAuth.IdTokenChanged     -= auth_onIdTokenChanged;
		mAuth.IdTokenChanged     += auth_onIdTokenChanged;
		auth_SignIn_Anonymously();
	}
	
	public void auth_SignIn_Anonymously()
	{
		uiReact.applog( "Attempting to sign anonymously..." );
		mAuth.SignInAnonymouslyAsync().ContinueWith(auth_onHandleSigninResult );
	}
	
	public void auth_SignOut()
	{
		uiReact.applog( "Signing out." );
		mAuth.SignOut();
	}
	
	// Auth 계정 정보 재로딩
	public void auth_ReloadUser()
	{
		if( mAuth.CurrentUser == null ) {
			uiReact.applog( "Not signed in, unable to reload user." );
			return;
		}

		uiReact.applog( "Reload User Data" );
		mAuth.CurrentUser.ReloadAsync().ContinueWith(auth_onHandleReloadUser );
	}
	
	public void auth_GetUserInfo()
	{
		if( mAuth.CurrentUser == null ) {
			uiReact.applog( "Not signed in, unable to get info." );
		}
		else {
			uiReact.applog( "Current user info:" );
			DisplayDetailedUserInfo( mAuth.CurrentUser, 1 );
		}
	}
	
	
	//-------------------------
	void auth_onHandleReloadUser(Task authTask)
	{
		if( LogTaskCompletion(authTask, "Reload") ) {
			DisplayDetailedUserInfo( mAuth.CurrentUser, 1 );
		}
	}
	
	void auth_onAuthStateChanged(object sender, System.EventArgs eventArgs)
	{
		FirebaseAuth senderAuth = sender as FirebaseAuth;
		FirebaseUser user = null;
		// user stays null when the sender is not a FirebaseAuth or nothing is cached yet for its
		// app name.
		if( senderAuth != null ) mUserByAuth.TryGetValue( senderAuth.App.Name, out user );
		
		// Only the default auth instance is tracked. Example: with nothing cached and CurrentUser
		// set to U, signedIn is true, so U is cached and logged. With U cached and CurrentUser
		// null, signedIn is false, so "Signed out" is logged and null is cached.
		if( senderAuth == mAuth && senderAuth.CurrentUser != user ) {
			bool signedIn = user != senderAuth.CurrentUser && senderAuth.CurrentUser != null;
			if( !signedIn && user != null ) {
				Debug.Log( "Signed out " + user.UserId );
			}

			user = senderAuth.CurrentUser;
			mUserByAuth[ senderAuth.App.Name ] = user;
			
			if( signedIn ) {
				Debug.Log( "Signed in " + user.UserId );
				displayName = user.DisplayName ?? string.Empty;
				DisplayDetailedUserInfo( user, 1 );
			}
		}
	}
	
	void auth_onIdTokenChanged(object sender, System.EventArgs eventArgs)
	{
		FirebaseAuth senderAuth = sender as FirebaseAuth;
		// TokenAsync(false) returns the cached token unless it needs refreshing. The callback
		// overwrites both token fields on each token change.
		if( senderAuth == mAuth  && senderAuth.CurrentUser != null && !fetchingToken ) {
			senderAuth.CurrentUser.TokenAsync(false).ContinueWith(task => {
                mTokenAsID  = task.Result.Substring(0, 50);
                mFullToken  = task.Result;

                uiReact.applog( string.Format( "Token[0:20] = {0}", mTokenAsID ) );
		    } );
		}
	}
	
	
    //********
	void auth_onHandleSigninResult(Task<FirebaseUser> authTask)
	{
		// Result is read only after LogTaskCompletion confirms the task is neither canceled nor
		// faulted, since reading Result on a faulted task throws.
		if( LogTaskCompletion(authTask, "Sign-in: ") ) {
			mUser = authTask.Result;
            uiReact.applog(string.Format("UserId: {0}", mUser.UserId));

            init_Analytics_Step2();
		}
	}
	
	
	//====================================
	#region Util for auth
	//====================================
	
	bool LogTaskCompletion(Task task, string operation)
	{
		// This returns true only for a completed task that was not canceled or faulted. For a
		// fault it logs the full exception text.
		bool complete = false;
		if (task.IsCanceled) {
			uiReact.applog( operation + " canceled." );
		}
		else if (task.IsFaulted) {
			uiReact.applog( operation + " encounted an error." );
			uiReact.applog( task.Exception.ToString() );
		}
		else if (task.IsCompleted) {
			uiReact.applog( operation + " completed!" );
			complete = true;
		}
		return complete;
	}
	
	
	//--------------------------------
	// Console 텍스트로 -> 상세 정보 표시 : 유저 정보 
	//--------------------------------
	void DisplayUserInfo( IUserInfo userInfo, int indentLevel )
	{
		// Each level adds two spaces, so level 1 gives 2 spaces and level 2 gives 4.
		string indent = new string( ' ', indentLevel * 2 );
		var userProperties = new Dictionary<string, string> {
			{"Display Name", userInfo.DisplayName},
			{"Email", userInfo.Email},
			{"Photo URL", userInfo.PhotoUrl != null ? userInfo.PhotoUrl.ToString() : null},
			{"Provider ID", userInfo.ProviderId},
			{"User ID", userInfo.UserId}
		};
		foreach( var property in userProperties ) {
			// Null or empty fields print nothing, so a user with no email or photo shows only the
			// fields that are set.
			if( !System.String.IsNullOrEmpty(property.Value) ) {
				uiReact.applog( string.Format("{0}{1}: {2}", indent, property.Key, property.Value) );
			}
		}
	}

	void DisplayDetailedUserInfo( FirebaseUser user, int indentLevel )
	{
		DisplayUserInfo( user, indentLevel );
		uiReact.applog( "  Anonymous     : " + user.IsAnonymous );
		uiReact.applog( "  Email Verified: " + user.IsEmailVerified );
		
		// The copy is used only to count the entries, and the loop below enumerates ProviderData
		// again.
		var providerDataList = new List<IUserInfo>(user.ProviderData);
		if( providerDataList.Count > 0 ) {
			uiReact.applog( "  Provider Data:" );
			foreach( var providerData in user.ProviderData ) {
				DisplayUserInfo( providerData, indentLevel + 1 );
			}
		}
	}
	
	#endregion
	
	
	

	
	//================================================================================
	//  Remote Config
	//================================================================================
	void init_RemoteConfig()
	{
		//  configure with default parameter values
		System.Collections.Generic.Dictionary<string, object> defaults = new System.Collections.Generic.Dictionary<string, object>();
		// These defaults answer GetValue until a fetch is activated. The keys must match the names
		// read in RemoteConfig_FetchComplete.
		defaults.Add( "config_data_version", 0 );
		defaults.Add( "adcfg_case_1_cycle", 3 );
		defaults.Add( "adcfg_case_2_cycle", 2 );
		defaults.Add( "adcfg_case_5_movad_max_per_day", 5 );
		defaults.Add( "adcfg_case_6_movad_max_per_day", 4 );
		defaults.Add( "adcfg_ad_on", true );

		FirebaseRemoteConfig.SetDefaults( defaults );
		uiReact.applog( "!! RemoteConfig configured and ready!" );

		
		RemoteConfig_FetchData();
	}
	
	//-------------------------
	public void RemoteConfig_FetchData()
	{
		uiReact.applog( string.Format( "Fetching data...") );

		Task fetchTask =
			FirebaseRemoteConfig.FetchAsync( TimeSpan.Zero );
		fetchTask.ContinueWith( RemoteConfig_FetchComplete );
	}
	
	public void RemoteConfig_DisplayCurrentData()
	{
	}
	
	// do "Fetch" first, 
	public void RemoteConfig_DisplayAllKeys()
	{
		System.Text.StringBuilder keysString = new System.Text.StringBuilder();
		keysString.AppendLine("Downloaded Current Keys:");
		IEnumerable<string> keys = FirebaseRemoteConfig.Keys;
		foreach( string key in keys ) {
			keysString.AppendLine("- " + key);
		}
		uiReact.applog( keysString.ToString() );
	}

	
	//----------------
	void RemoteConfig_FetchComplete( Task fetchTask )
	{
        
		// The task state is only logged here; the actions below depend on Info.LastFetchStatus.
		if( fetchTask.IsCanceled ) {
			uiReact.applog( "Fetch canceled." );
		}
		else if( fetchTask.IsFaulted ) {
			uiReact.applog( "Fetch encountered an error." );
		}
		else if( fetchTask.IsCompleted ) {
			uiReact.applog( "Fetch completed successfully!" );
		}
		
		ConfigInfo info = FirebaseRemoteConfig.Info;
		switch( info.LastFetchStatus ) {
		case LastFetchStatus.Success:
			// Activation makes the fetched values visible to GetValue, so it must come before the
			// reads below or they would return the older values or the defaults.
			FirebaseRemoteConfig.ActivateFetched();

            uiReact.applog(string.Format("Remote data loaded and ready (last fetch time {0}).", info.FetchTime));

		    bool showAd = true;
		    {
				
                ConfigValue cv = FirebaseRemoteConfig.GetValue("adcfg_ad_on");
		        // One flag drives both the movie-ad and interstitial-ad options.
		        showAd = cv.BooleanValue;
				gameConfig.opt.showMovieAD = showAd;
				gameConfig.opt.showInterstitialAd = showAd;
				// LongValue is cast down to int. Without a fetched value the default gives 3 here.
				gameConfig.opt.adCase_1_MaxCycle = (int)FirebaseRemoteConfig.GetValue("adcfg_case_1_cycle").LongValue;
				gameConfig.opt.adCase_2_MaxCycle = (int)FirebaseRemoteConfig.GetValue("adcfg_case_2_cycle").LongValue;
				gameConfig.opt.adCase_5_Item_MovieAD_MaxPerDay = (int)FirebaseRemoteConfig.GetValue("adcfg_case_5_movad_max_per_day").LongValue;
				gameConfig.opt.adCase_6_FreeDia_MovieAD_MaxPerDay = (int)FirebaseRemoteConfig.GetValue("adcfg_case_6_movad_max_per_day").LongValue;
				
                String msg = string.Format(
					"- AD on: {0}\n- adCase_1_MaxCycle: {1}\n- adCase_2_MaxCycle: {2}\n- adCase_5_Item_MovieAD_MaxPerDay: {3}\n- adCase_6_FreeDia_MovieAD_MaxPerDay: {4}\n",
					showAd.ToString(),
					gameConfig.opt.adCase_1_MaxCycle.ToString(),
                    gameConfig.opt.adCase_2_MaxCycle.ToString(),
					gameConfig.opt.adCase_5_Item_MovieAD_MaxPerDay.ToString(),
					gameConfig.opt.adCase_6_FreeDia_MovieAD_MaxPerDay.ToString()
				);
                uiReact.applog(msg);
                RemoteConfig_DisplayAllKeys();
            }

			break;
		case LastFetchStatus.Failure:
			// Only Error and Throttled produce a message; any other failure reason logs nothing.
			switch( info.LastFetchFailureReason ) {
			case FetchFailureReason.Error:
                uiReact.applog("Fetch failed for unknown reason");
				break;
			case FetchFailureReason.Throttled:
                uiReact.applog("Fetch throttled until " + info.ThrottledEndTime);
				break;
			}
			break;
		case LastFetchStatus.Pending:
            uiReact.applog("Latest Fetch call still pending.");
			break;
		}
	}

	//================================================================================
	//  Analytics 		( recommmend)
	//================================================================================
	void init_Analytics_Step1()
	{
		uiReact.applog("Enabling data collection.");
		
		FirebaseAnalytics.SetAnalyticsCollectionEnabled( true );
	}

	void init_Analytics_Step2()
	{
		// init_Analytics_Step2 runs from the sign-in continuation. The guard stops it when no
		// current user exists by the time it runs.
		if( mAuth.CurrentUser == null ) {
			uiReact.applog("Need Login ! init_Analytics_Step2() stopped.");
			return;
		}

		uiReact.applog("init_Analytics_Step2() PROCESS -> Set user properties.");
		
		// The sign-up method is recorded as "Anonymous" because the only sign-in path used here is
		// auth_SignIn_Anonymously.
		FirebaseAnalytics.SetUserProperty(
			FirebaseAnalytics.UserPropertySignUpMethod,
			"Anonymous");
			// Set the user ID.
			FirebaseAnalytics.SetUserId (mAuth.CurrentUser.UserId);
			
			
			analytics_Login();
			
			FirebaseAnalytics.LogEvent ("test_progress", "percent", 0.10f); // test
		}

		//--------------------------------
		void analytics_Login()
		{
			// Logs the standard login event with no parameters, once for each successful sign-in
			// that reaches init_Analytics_Step2.
			FirebaseAnalytics.LogEvent( FirebaseAnalytics.EventLogin );
		}



	//================================================================================
	//  Storage 
	//================================================================================
	
	//--------------------------------
	public bool storage_Upload(String fileName_, String msgToSend_)
	{
		return false;
	}
	
	//----------------
	public bool storage_Download(String fileName_)
	{
		return false;
	}
	
}
