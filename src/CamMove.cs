/*
 * Moves its GameObject with LeanTween tweens, either straight to a point or along a four-point
 * Bézier path that ends at (0,0,-10). m_isMoving is set to true whenever a move starts.
 */
using UnityEngine;

public class CamMove : MonoBehaviour
{
    public bool m_isMoving;
    LTBezierPath ltPath;
    public Vector3 m_vEndCor;
    public Vector3 m_vStartCor;
    public Vector3 m_vPos;

    // Use this for initialization
    void Awake()
    {
        
    }
	// 카메라 부드러운 이동
    public void SmoothMove( Vector3 _vEndPos , float _fTime )
    {
        m_isMoving = true;
        // The completion callback clears m_isMoving, so callers can poll it to know when the
        // sine-eased move has ended.
        LeanTween.move(gameObject, _vEndPos, _fTime)
            .setEase(LeanTweenType.easeInSine).setOnComplete( ()=>{ m_isMoving = false; });
    }

    /// <summary>
    /// Works like SmoothMove, but the cubic ease-in starts slower and ends faster.
    /// </summary>
    public void SmoothMove_Accel(Vector3 _vEndPos, float _fTime)
    {
        m_isMoving = true;
        LeanTween.move(gameObject, _vEndPos, _fTime)
            .setEase(LeanTweenType.easeInCubic).setOnComplete(() => { m_isMoving = false; });
    }

    // 카메라를 곡선으로 이동 _vStart에서 시작해서 _fTime동안 곡선을 그리며 이동
    public void BezierMove(Vector3 _vStart, float _fTime)
    {
        // The path starts at _vStart, runs through m_vEndCor and m_vStartCor as its middle points,
        // and ends at the fixed (0,0,-10).
        ltPath = new LTBezierPath(new Vector3[]{
        _vStart,
        m_vEndCor ,
        m_vStartCor ,
        new Vector3(0f, 0f, -10f)
    });
        m_isMoving = true;
        LeanTween.move(gameObject, ltPath, _fTime).setEase(LeanTweenType.easeInSine);
    }

    private void OnDrawGizmos()
    {
        ltPath = new LTBezierPath(new Vector3[]{
        m_vPos,
        m_vEndCor ,
        m_vStartCor ,
        new Vector3(0f, 0f, -10f)
    });
        ltPath.gizmoDraw(-1f);
    }

    public void Camera_Shaking(float _fEndTime)
    {
    }
}
