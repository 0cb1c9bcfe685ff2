/*
 * Each frame, orbits this object around m_Target about the z axis at m_fSpeed degrees per second.
 */
using UnityEngine;

// 타겟을 주위를 회전하는 객체
public class TargetRotagion : MonoBehaviour
{
	public float m_fSpeed;
	public  GameObject m_Target;

	void Start()
	{
	}

	void Update()
	{
		transform.RotateAround( m_Target.transform.position, Vector3.forward, Time.deltaTime * (m_fSpeed) );
	}
}
