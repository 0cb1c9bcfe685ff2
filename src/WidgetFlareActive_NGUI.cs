/*
 * Plays an NGUI reveal effect. Awake calls makeIt_FirstStatus, which hides the targets and flashes
 * and builds orderedChildList from childActiveOrder. playIntrolSeq builds a DOTween sequence that
 * shows the flashes, the optional flare and a shared whiteboard flash, then activates the
 * children. It fades the flashes out while the children fade in, and on completion hides the
 * flashes and runs the caller's callback. The static IsWhiteboardFlashOn is shared by every
 * instance, so only one whiteboard flash starts at a time.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WidgetFlareActive_NGUI : MonoBehaviour {
    #region --------- 오브젝트 연결
    public UIWidget[] childWidget;
    /// <summary>
    /// 대상 자식 활성화 순서. 미지정시 배열 순서대로 활성화한다.
    /// </summary>
    public int[] childActiveOrder;
    public bool useFlareSprite;
    public UI2DSprite flareSpr;
    public UI2DSprite flashSpr1;
    public UI2DSprite flashSpr2;
    /// <summary>
    /// Scale restored on both flash sprites whenever they are reset.
    /// </summary>
    public Vector3 originalFlashScale;
    public Vector3 OriginalFlashScale { get { return originalFlashScale; } }
    /// <summary>
    /// 전체 화이트보드 번쩍임 m / 스파크 m
    /// </summary>
    public UISprite fullSizeWhiteBoard;
    #endregion
    
    #region --------- private 변수
    /// <summary>
    /// The current intro sequence, checked so a new call is ignored while it is still playing.
    /// </summary>
    DG.Tweening.Sequence mIntroSeq;
    /// <summary>
    /// Callback stored by playIntrolSeq and run by onComplete_ofSequence.
    /// </summary>
    DG.Tweening.TweenCallback callMeWhenFinish;
    /// <summary>
    /// Stays null if childActiveOrder is empty; when null or empty, the sequence uses every
    /// childWidget.
    /// </summary>
    List<UIWidget> orderedChildList;
    #endregion

    /// <summary>
    /// Set when a whiteboard flash starts and cleared by its TweenAlpha's finish handler.
    /// </summary>
    public static bool IsWhiteboardFlashOn;
    #region --------- Dotween 옵션 값
    /// <summary> alpha값이 작아지는데 적용할 ease. </summary>
    public DG.Tweening.Ease decAlphaEase = DG.Tweening.Ease.OutCirc;
    #endregion

    #region -------- Monobehaviour
    void Awake(){
        makeIt_FirstStatus();
    }
    #endregion

    #region --------- public 함수
    /// <summary>
    /// 대상 오브젝트들을 감추고, alpha를 0으로 만든다.
    /// </summary>
    public void makeIt_FirstStatus() {
        for (int ti = 0; ti < childWidget.Length; ti++) {
            childWidget[ti].alpha = 0f;
            childWidget[ti].gameObject.SetActive(false);
        }
        if (useFlareSprite) flareSpr.alpha = 0f;
        if (useFlareSprite) flareSpr.gameObject.SetActive(false);

        flashSpr1.transform.localScale = originalFlashScale;
        flashSpr1.alpha = 0f;
        flashSpr1.gameObject.SetActive(false);

        flashSpr2.transform.localScale = originalFlashScale;
        flashSpr2.alpha = 0f;
        flashSpr2.gameObject.SetActive(false);

        // Indices outside childWidget are skipped and duplicates are kept. If every index is
        // invalid the list ends up empty, and the sequence then falls back to all children.
        if (childActiveOrder != null && childActiveOrder.Length > 0) {
            orderedChildList = new List<UIWidget>();
            for (int ti = 0; ti < childActiveOrder.Length; ti++) {
                int tIndex = childActiveOrder[ti];
                if (tIndex >= 0 && tIndex < childWidget.Length) {
                    orderedChildList.Add(childWidget[tIndex]);
                }
            }
        }

        // The whiteboard stays active at alpha 0 so its TweenAlpha can replay. Its finish handler
        // releases the shared flag.
        if (fullSizeWhiteBoard != null) {
            fullSizeWhiteBoard.alpha = 0f;
            if (fullSizeWhiteBoard.gameObject.activeSelf == false)
                fullSizeWhiteBoard.gameObject.SetActive(true);
            TweenAlpha tweenAlpha = fullSizeWhiteBoard.GetComponent<TweenAlpha>();
            if (tweenAlpha) {
                tweenAlpha.SetOnFinished(() => { IsWhiteboardFlashOn = false; });
            }   
        }


        callMeWhenFinish = null;
    }

    /// <summary>
    /// 인트로 시퀀스를 재생한다. 시퀀스 종료시 callMeWhenFinish_ 함수를 호출한다.
    /// </summary>
    public void playIntrolSeq(TweenCallback callMeWhenFinish_) {

        // A call made while the sequence is playing is ignored, and its callback is dropped.
        if(mIntroSeq != null
            && mIntroSeq.IsPlaying()) {
            return;
        }

        float tTotalPlayDur = gameConfig.timeDur.shortTime;
        // A new sequence is built on every call, with onComplete_ofSequence run at its end.
        mIntroSeq = DOTween.Sequence().OnComplete(onComplete_ofSequence);

        mIntroSeq.AppendCallback(() => {
            if(useFlareSprite)flareSpr.gameObject.SetActive(true);
            flashSpr1.gameObject.SetActive(true);
            flashSpr1.alpha = 1f;
            flashSpr2.gameObject.SetActive(true);
            flashSpr2.alpha = 1f;

            //화이트 보드 번쩍임
            if (fullSizeWhiteBoard != null) {
                TweenAlpha tweenAlpha = fullSizeWhiteBoard.GetComponent<TweenAlpha>();
                // Starts the whiteboard flash only when no instance already has one running.
                if (IsWhiteboardFlashOn == false && tweenAlpha) {
                    tweenAlpha.ResetToBeginning();
                    IsWhiteboardFlashOn = true;
                    tweenAlpha.PlayForward();
                }
            }
                
        });

        // Runs at time 0 right after the first callback. Children become active but keep alpha 0
        // until the later tween raises it.
        mIntroSeq.AppendCallback(() => {
            if(orderedChildList == null || orderedChildList.Count == 0) {
                for(int ti=0; ti < childWidget.Length; ti++) {
                    childWidget[ti].gameObject.SetActive(true);
                }
            } else {
                for (int ti = 0; ti < orderedChildList.Count; ti++) {
                    orderedChildList[ti].gameObject.SetActive(true);
                }
            }
        } );
        // Timeline: at 0.25 the flare fades over 0.1 and flash 1 over 0.05. At 0.35 flash 2 fades
        // over 0.25, so the sequence ends at 0.6.
        float tTimePosOnSeq_first = 0.05f;
        float tTimePosOnSeq_second = 0.25f;

        if (useFlareSprite)
            mIntroSeq.Insert(tTimePosOnSeq_second, 
                DOVirtual.Float(
                    1f
                    , 0f
                    , 0.1f
                    , (float fv_) => {
                        flareSpr.alpha = fv_;
                    }
                ).SetEase(decAlphaEase)
            );

        mIntroSeq.Insert( tTimePosOnSeq_second,
            DOVirtual.Float(
                1f
                , 0f
                , tTimePosOnSeq_first
                , (float fv_) => {
                    flashSpr1.alpha = fv_;
                }
            ).SetEase(decAlphaEase)
        );

        mIntroSeq.Insert(0.35f, 
            DOVirtual.Float(
                1f
                , 0f
                , tTimePosOnSeq_second
                , (float fv_) => {
                    // As flash 2 fades, the flare flickers at a random fraction of the remaining
                    // value. The children's alpha rises as 1 minus that value, reaching 1 at 0.6.
                    flashSpr2.alpha = fv_;
                    if(useFlareSprite)
                        flareSpr.alpha = Random.value * fv_; 
                    if (orderedChildList == null || orderedChildList.Count == 0) {
                        for (int ti = 0; ti < childWidget.Length; ti++) {
                            childWidget[ti].alpha = 1f - fv_;
                        }
                    } else {
                        for (int ti = 0; ti < orderedChildList.Count; ti++) {
                            orderedChildList[ti].alpha = 1f - fv_;
                        }
                    }
                }
            ).SetEase(decAlphaEase)
        );
        // Stored after building, so onComplete_ofSequence can call it when the sequence ends.
        this.callMeWhenFinish = callMeWhenFinish_;
        mIntroSeq.Play();
    }



    #endregion

    #region --------- private callback / 콜백함수
    /// <summary>
    /// 시퀀스가 종료되는 시점에 호출되는 콜백함수
    /// </summary>
    void onComplete_ofSequence() {
        // Resets only the flare and flashes; the children stay visible at full alpha.
        if (useFlareSprite) flareSpr.alpha = 0f;
        if (useFlareSprite) flareSpr.gameObject.SetActive(false);

        flashSpr1.transform.localScale = originalFlashScale;
        flashSpr1.alpha = 0f;
        flashSpr1.gameObject.SetActive(false);

        flashSpr2.transform.localScale = originalFlashScale;
        flashSpr2.alpha = 0f;
        flashSpr2.gameObject.SetActive(false);


        if (callMeWhenFinish != null) {
            callMeWhenFinish();
        }
    }
    #endregion

}
