using UnityEngine;

/// <summary>
/// 초반용 크레딧. 씬 진입 직후 스테이지 매니저의 크레딧 모드를 시작.
/// 그 다음 별 und UI를 보여줄 준비 시키고 크레딧 종료시 다시 리셋 시킴. 다음 스테이지로 이동시킬 때 필요한 부분.
/// </summary>
public class UI_Credit : MonoBehaviour {


    public UIButton btn_Bkg;    // 상점진입 버튼. 

    void OnEnable ()
    {
    }

    void OnDisable ()
    {

    }

	// Use this for initialization
	void Start () 
    {
        // Subscribed in Start with no matching unsubscribe, so the handler lives as long as
        // gameFlow holds it.
        gameFlow.goToCredit += watchingCredit;
        watchingCredit( );
	}

    /// <summary>
    /// 크레딧 클릭시 다시 상점 진입. Bkg설정을 크레딧 끝났을 때 상점으로 이동시키려했지만 Update에 체크가 불가능함. 코루틴으로 하면 되는데..너무 많나?
    /// </summary>
    public void onClick_bkg()
    {
        // Stops the credit sequence before moving on, so it does not keep running behind the shop.
        gameGlobal.stageManager.StopCreditDirect();
        gameFlow.goToShop( );
    }


    public void watchingCredit()
    {
        Debug.Log( "! 크레딧 시작" );

        GameSound.inst.GameStart();

        // Stops every running tween before the stage manager resets, so none act on reset objects.
        LeanTween.cancelAll(true);

        gameGlobal.stageManager.init();     

        gameGlobal.stageManager.StartCreditDirect();

    }
}
