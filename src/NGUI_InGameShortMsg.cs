using UnityEngine;
using DG.Tweening;

/** @class NGUI_InGameShortMsg
 *  @brief Display ingame message */
public class NGUI_InGameShortMsg : MonoBehaviour
{
    /// <summary>To display</summary>
    private UILabel label;
    /// <summary>remove after this time</summary>
    public float removeTime = 1.0f;
    public Vector3 movingDist = new Vector3(0.0f, 15.0f, 0.0f);
    
	void OnEnable()
	{
	    // Fetched on enable as well as in Start, so the label is ready before showNow uses it.
	    if (null == label)
	        label = GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start ()
	{
	    if (null == label)
	        label = GetComponent<UILabel>();

	}

    /// <summary> Display message while moving it by movingDist. </summary>
    /// <remarks> Destroyed after removeTime.</remarks>
    public void showNow(string msg)
    {
        // Activating an inactive object runs OnEnable first, which sets label before the text is
        // assigned.
        gameObject.SetActive(true);
        
        label.text = msg;
        
        // The move is relative to the current local position. From (0,0,0) it ends at (0,15,0)
        // after removeTime, and then the object is destroyed.
        transform.DOLocalMove(transform.localPosition + movingDist, removeTime).OnComplete(onComplete_moving);
    }

    void onComplete_moving()
    {
        Destroy(gameObject);
    }
}
