using UnityEngine;

public class InGameLogoLoadingBar_NGUI : MonoBehaviour
{
    private float BarValueCache;
    public float Value
    {
        get { return BarValueCache; }
        set
        {
            BarValueCache = value;
            setProgressValue(BarValueCache);
        }
    }

    public UISprite fullWhiteFlash;
    public UI2DSprite logoProgressBarBg;
    public UI2DSprite  logoProgressBar;

    public AnimationCurve bgImgColorChange;
    Color mBgStart = new Color32(100, 100, 100, 255);
    Color mBgEnd = new Color32(224, 224, 224, 255);
    public float startValue = 0.3f;

    // Use this for initialization
    void Start()
    {
        reset();
    }

    // Update is called once per frame
    void Update()
    {
        updateCurrentLoadingStatus();
    }

    /// <summary>
    /// Restores the dark starting look; hide() calls it first so a later reactivation shows the
    /// initial colors.
    /// </summary>
    void reset()
    {
        fullWhiteFlash.color = Color.black;
        logoProgressBarBg.color = mBgStart;
        logoProgressBar.color = Color.white;
        logoProgressBar.fillAmount = startValue;
    }

    void hide()
    {
        reset();
        gameObject.SetActive(false);
    }

    void setProgressValue(float nv_)
    {
        // Flash and bar colors follow the curve, so they invert together while the background
        // moves linearly from grey 100 to 224.
        fullWhiteFlash.color = Color.Lerp(Color.black, Color.white, bgImgColorChange.Evaluate(nv_));
        logoProgressBarBg.color = Color.Lerp(mBgStart, mBgEnd, nv_ );
        logoProgressBar.color = Color.Lerp(Color.white, Color.black, bgImgColorChange.Evaluate(nv_));
        logoProgressBar.fillAmount = nv_;
    }

    void updateCurrentLoadingStatus()
    {
        // Bar fill starts at startValue and reaches 1 only when gameGlobal.totalLoadingProgress
        // reaches 1; e.g. startValue 0.3 and progress 0.5 give 0.65.
        setProgressValue(Mathf.Lerp(startValue, 1, gameGlobal.totalLoadingProgress));

        if (gameGlobal.sceneLoadState != null)
        {
            //IMPORTANT: we need to deactivate the game object when loading is done,
            //because game manager will set all its children as active when it's done.
            if (gameGlobal.sceneLoadState.isDone)
            {
                // Hiding deactivates this object after loading, because the game manager later
                // reactivates all of its children.
                hide();
            }
        }
    }
}
