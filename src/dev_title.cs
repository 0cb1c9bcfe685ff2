/*
 * Title and loading screen. Start resets the progress bar and records the load start time. It then
 * runs CRT_ShowLogo, which loads nextSceneName asynchronously with activation held back and drives
 * the bar while loading. When loading reaches 0.9, it records a second time, allows activation and
 * makes the scene active if it is valid. Update shows the elapsed time when showNumber is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;


public class dev_title : MonoBehaviour { 
    public bool showNumber;

    public Text txtTimer;
    public Text progressData;
    public AudioClip introSound;

    public Image fullWhiteFlash;

    public Image logFullBG;
    public Image logoProgressBarBg;
    public Image logoProgressBar;


    public string nextSceneName;

    private float m_startTime;
    private bool m_TransitionIsDone;


    /// <summary>
    /// Gray starting color of the bar background, lerped toward white as progress rises.
    /// </summary>
    private Color m_bgDefaultColor = new Color32(100, 100, 100, 255);

    AsyncOperation mSceneLoadOp = new AsyncOperation();

    // Use this for initialization
    void Start()
    {
        reset();
        gameData.instPlayData.loading_StartedTime = System.DateTime.Now.Ticks;
        StartCoroutine(CRT_ShowLogo());
    }


    void reset()
    {
        m_startTime = Time.time;
        m_TransitionIsDone = false;


        logoProgressBar.fillAmount = 0f;
        logoProgressBarBg.color = m_bgDefaultColor;

        // The timer and progress texts are shown only when showNumber is set.
        txtTimer.gameObject.SetActive(showNumber);
        progressData.gameObject.SetActive(showNumber);

    }


    void setProgressValue(float nv_)
    {
        // At value v the background goes from gray toward white and the bar from white toward
        // black while filling to v.
        logoProgressBarBg.color = Color.Lerp(m_bgDefaultColor, Color.white, nv_);
        logoProgressBar.color = Color.Lerp(Color.white, Color.black, nv_);
        logoProgressBar.fillAmount = nv_;
    }


    IEnumerator CRT_ShowLogo()
    {        
        mSceneLoadOp = SceneManager.LoadSceneAsync(nextSceneName, LoadSceneMode.Single);
        mSceneLoadOp.allowSceneActivation = false;        
        // Unity holds progress at 0.9 while activation is disallowed, so the loop exits there.
        // Lerp maps progress into 0–0.3; for example, 0.5 gives 0.15, and the last value is at
        // most 0.27.
        while (mSceneLoadOp.progress < 0.9f)
        {
            setProgressValue(Mathf.Lerp(0f, 0.3f, mSceneLoadOp.progress));
            yield return null;
        }

        gameData.instPlayData.loading_FirstPhaseDoneTime = System.DateTime.Now.Ticks;

        Scene _target_scene = SceneManager.GetSceneByName(nextSceneName);
        // The lookup happens before activation is allowed, and the scene is made active only if
        // the lookup is valid.
        mSceneLoadOp.allowSceneActivation = true;

        if (_target_scene.IsValid())
        {
            SceneManager.SetActiveScene(_target_scene);
        }
        
    }

    IEnumerator CRT_ChangeLogoPlay()
    {
        logFullBG.color = Color.black;

        LeanTween.color(logFullBG.rectTransform, Color.white, 0.3f);
        LeanTween.color(logoProgressBarBg.rectTransform, Color.white, 0.3f);
        // Completion of the bar's color tween sets the transition flag.
        LeanTween.color(logoProgressBar.rectTransform, Color.black, 0.3f).setOnComplete(()=> {
            
            m_TransitionIsDone = true;
        });
        yield return null;
    }

    IEnumerator CRT_DoFlash()
    {
        // Waits two frame ends, shows a half-transparent white flash for one frame, then clears
        // it.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        fullWhiteFlash.color = new Color(1f,1f,1f,0.5f);
        yield return new WaitForEndOfFrame();

        fullWhiteFlash.color = new Color(1f, 1f, 1f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        float t_eplaseTime = Time.time - m_startTime;

        if (showNumber)
        {
            // "n3" shows the elapsed seconds with three decimals.
            txtTimer.text = t_eplaseTime.ToString("n3");
        }

    }
}
