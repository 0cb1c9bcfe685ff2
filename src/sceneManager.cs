/*
 * Maps navigation requests onto scenes: ChangeScene loads "main" and "tutorial" by name and only
 * logs warnings for result and title, and SceneChanger forwards three of these calls as instance
 * methods.
 */
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;

public class ChangeScene
{
	public static void toGameMain()
	{
		SceneManager.LoadScene("main");
	}
	
	public static void toTutorial()
	{
		SceneManager.LoadScene("tutorial");
	}
	
	public static void toResultView()
	{
		Debug.LogWarning( "No result scene" );
	}
	
	public static void toTitle()
	{
		Debug.LogWarning( "No toTitle Scene" );
	}
}

public class SceneChanger : MonoBehaviour
{
	public void toTitle()
	{
		ChangeScene.toTitle();
	}
	
	public void toGameMain()
	{
		ChangeScene.toGameMain();
	}

	public void toResultView()
	{
		ChangeScene.toResultView();
	}
}
