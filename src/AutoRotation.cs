using UnityEngine;

public class AutoRotation : MonoBehaviour
{
    public float m_fSpeed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A positive speed turns clockwise in degrees per second around the z axis.
        transform.Rotate(Vector3.forward, -1 * Time.deltaTime * m_fSpeed);
    }
}
