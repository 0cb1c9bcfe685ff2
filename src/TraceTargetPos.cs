using UnityEngine;

// 위치가 타겟과 일치할것
public class TraceTargetPos : MonoBehaviour
{
    public GameObject m_TargetObject;
    // Use this for initialization
    void Start()
    {
        // Copying in Start as well means the object is already in place on its first rendered
        // frame.
        this.transform.position = m_TargetObject.transform.position;
        // World position but local scale are copied, so the match holds only when both parents
        // share the same scale.
        this.transform.localScale = m_TargetObject.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.position = m_TargetObject.transform.position;
        this.transform.localScale = m_TargetObject.transform.localScale;
    }
}
