using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects touches each frame, leaving out those inside maskingCollider, then raises one event per
/// phase present.
/// </summary>
public class KeyManager : MonoBehaviour
{
	public delegate void Touchlistener();
	public BoxCollider2D maskingCollider;
	public Touchlistener touchBegin, touchMove, touchEnd , touchStationary;
	public TouchInfo m_TouchInfo;
	public class TouchInfo
	{
		public int count;
		public bool begin, move, end, stationary;
		// container 	같은 걸 안 사용하고 List사용하는 이유 -> 인덱스 Order와 연산 속도 같은 면에서 좀 더 유리함
		// 그냥 컨테이너보다 먼저, 머시기는 뭔지 알고 사용하는 거니까 사실 뭘 사용하든 상관 없으나 특별한 경우가 아닌 이상에야
		// 그냥 버킷이나 리스트 사용하기!
		public List<Touch> result = new List<Touch>();
		public Touch curTouch = new Touch();
	}
	void Awake()
	{
		gameGlobal.keyManager = this;
	}
	void Start()
	{
		m_TouchInfo = new TouchInfo();
        touchBegin += GetTouch;
		touchMove += GetTouch;
		touchEnd += GetTouch;
		touchStationary += GetTouch;
	}
	void TouchInput()
	{		
		// With no touches, the flags and result list from the last frame are left unchanged.
		m_TouchInfo.count = Input.touchCount;
		
		//입력 카운트가 없다면 처리 안함.
		if(m_TouchInfo.count == 0)
		{
			return;
		}

		m_TouchInfo.begin = m_TouchInfo.move = m_TouchInfo.end = m_TouchInfo.stationary = false; // 초기화		

		m_TouchInfo.result.Clear();

		for (int i = 0; i < m_TouchInfo.count; i++) 
		{
			Touch _curTouch = Input.GetTouch(i);

			if(MaskingAreaCheck(_curTouch.position) == false)
			{
				m_TouchInfo.result.Add(_curTouch);

				// A phase flag is set only when that event has listeners, so the Invoke calls
				// below are never made on a null delegate.
				if (_curTouch.phase == TouchPhase.Began && touchBegin != null){m_TouchInfo.begin = true;} 
				else if (_curTouch.phase == TouchPhase.Moved && touchMove != null){m_TouchInfo.move = true;} 
				else if (_curTouch.phase == TouchPhase.Ended && touchEnd != null){m_TouchInfo.end = true;} 
				else if (_curTouch.phase == TouchPhase.Stationary && touchStationary != null){m_TouchInfo.stationary = true;}
			}
		}

		if(m_TouchInfo.begin){touchBegin.Invoke();} 
		if(m_TouchInfo.move){touchMove.Invoke();} 
        if(m_TouchInfo.end){touchEnd.Invoke();} 
        if(m_TouchInfo.stationary){touchStationary.Invoke();}
	}
    /// <summary>
    /// Only finger 0 is kept as curTouch. If finger 0 is not present, the previous curTouch is left
    /// in place.
    /// </summary>
    private void GetTouch()
	{
		for (int i = 0; i < m_TouchInfo.result.Count; i++) 
		{
			if(m_TouchInfo.result[i].fingerId == 0)
			{
				//frame 재사용 이슈!
				m_TouchInfo.curTouch = m_TouchInfo.result[i];
				break;
			}
		}
	}

 	/// <summary>
 	/// Maps the screen position to world units, with the origin at the screen center, using the
 	/// configured reference resolution and pixels per unit.
 	/// </summary>
 	private bool MaskingAreaCheck(Vector2 _pos)
	{
		// input 된 영역 계산
        float widthToPixel = (float)_pos.x / Screen.width * gameConfig.gen.resoulutionWidth   ;
        float heightToPixel= (float)_pos.y / Screen.height * gameConfig.gen.resoulutionHeight;

        float widthUnit = ( widthToPixel - gameConfig.gen.resoulutionWidth  * 0.5f)/gameConfig.gen.pixelsPerUnit ;
        float heightUnit= (heightToPixel - gameConfig.gen.resoulutionHeight * 0.5f)/gameConfig.gen.pixelsPerUnit;
		
        Vector2 TouchPos = new Vector2(widthUnit, heightUnit );
        
		// scene pos == world pos
		// NGUI 원점 (화면 구석) NGUI 좌표
		// Scene 원점  (화면 중앙)
		// Scene 좌표, 게임 오브젝트의 경우 Scene 좌표계로 설정

		// 충돌 영역 비교
		if(TouchPos.x <= maskingCollider.transform.position.x + maskingCollider.offset.x + maskingCollider.size.x * 0.5f)
		{
			if(TouchPos.x >= maskingCollider.transform.position.x + maskingCollider.offset.x - maskingCollider.size.x * 0.5f)
			{
				if(TouchPos.y <= maskingCollider.transform.position.y + maskingCollider.offset.y + maskingCollider.size.y * 0.5f)
				{
					if(TouchPos.y >= maskingCollider.transform.position.y + maskingCollider.offset.y - maskingCollider.size.y * 0.5f)
					{
						return true;
					}				
				}
			}
		}
		return false;
	}

    void Update()
    {
        TouchInput();
    }
}
