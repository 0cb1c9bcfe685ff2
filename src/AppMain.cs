/*
 * Abstract app entry point. Awake sets 60 fps and registers this object as gameGlobal.main.
 * OnEnable hooks gameFlow's first-run delegate. Start sets the state to FirstRunOfApp and invokes
 * that delegate with finishedFirstRunOfApplication, so a subclass's firstRunOfApplication runs
 * before finishedFirstRunOfApplication.
 */
using UnityEngine;

public abstract class AppMain : MonoBehaviour
{
	[Header("GameMode")]
	public	GameModeBase	gameMode;

	void OnEnable()
	{
		registerGameFlowDelegator(true);
	}
	
	void OnDisable()
	{
		registerGameFlowDelegator(false);	
	}
	
	protected virtual void Awake ()
	{
		initOnAwake();	
	}
	
	protected virtual void Start()
	{
		initOnStart();	
	}

	protected virtual void registerGameFlowDelegator( bool registerOn )
	{
		Debug.Log("AppMain.registerGameFlowDelegator:"+registerOn);

		// Unity calls OnEnable after Awake and before Start, so the handler is subscribed before
		// Start invokes the delegate; disabling the component unsubscribes it.
		if(registerOn)
			gameFlow.firstRunOfApplication += firstRunOfApplication;
		else
			gameFlow.firstRunOfApplication -= firstRunOfApplication;	
	}
	
	public virtual void initOnAwake()
	{
		Application.targetFrameRate = 60;
		
		gameGlobal.main = this;											
		gameGlobal.initWhenAppStarted();
	}
	
	public virtual void initOnStart()
	{
		gameGlobal.gameState = GameState.FirstRunOfApp;										
		gameFlow.firstRunOfApplication (
			finishedFirstRunOfApplication
		);
	}
	
	public void firstRunOfApplication( System.Action callWhenFinish )
	{
		firstRunOfApplication();
		if( callWhenFinish != null )
			callWhenFinish();
	}
	
	
	#region 어플리케이션가동 이벤트
	public abstract void firstRunOfApplication(); 
	public abstract void finishedFirstRunOfApplication();
	public abstract void onRestartGame(); 	
	#endregion
}
