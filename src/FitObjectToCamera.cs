using UnityEngine;

/** @class FitObjectToCamera
 *  @brief Set transform value to fit object into camera's view
 *  @remarks Unity 5.1.x 2D, latest now. Assume position of camera object is fixed.*/
public class FitObjectToCamera : MonoBehaviour
{
	/// <summary>Cache. Camera Obj</summary>
	[SerializeField] private Camera targetCamera;
	/// <summary>
	/// When this is false, the scale is fitted only once, in Start.
	/// </summary>
	[SerializeField] private bool updateEveryFrame;
	public bool includeZSize = true;
	
	void Start()
	{
		findCamera();
		updateTransform();
	}

	/// <summary>
	/// LateUpdate runs after every Update, so it sees camera moves made during Update.
	/// </summary>
	void LateUpdate()
	{
		if (updateEveryFrame)
			updateTransform();
	}

	public void findCamera()
	{
		if (targetCamera == null)
		{
			targetCamera = Camera.main;
		}
	}

	public void updateTransform()
	{
		updateTransformWithPerspectiveCamera();
	}

	public void updateTransformWithPerspectiveCamera()
	{
		//Make sure the camera exists
		if (targetCamera == null)
		{
			findCamera();
			if (targetCamera == null)
				return;
		}
		else
		{
			// Returns without change when the camera's z is greater than the object's z.
			if (targetCamera.transform.position.z > this.transform.position.z)
			{
				return;
			}
		}

		// 카메라의 Z 값보다 해당 오브젝트의 Z 값이 작아야 한다. - camera/sprite는 Z값이 높을 수록 화면 뒤쪽이다.
		this.transform.position = new Vector3(this.targetCamera.transform.position.x, this.targetCamera.transform.position.y, this.transform.position.z);
		
		// After centring on the camera, this is just the z gap. Camera z -10 and object z 0 give
		// 10.
		var distance = Vector3.Distance(this.transform.position, targetCamera.transform.position);

		// Fits the face nearest the camera instead of the centre. A z scale of 2 turns 10 into 9.
		if (includeZSize)
			distance -= this.transform.localScale.z * 0.5f;
		
		Vector3 v3Temp = new Vector3(0.0f, 0.0f, distance);
		Vector3 leftBottom = targetCamera.ViewportToWorldPoint(v3Temp);
		
		v3Temp.Set(1.0f, 1.0f, distance);
		Vector3 rightTop = targetCamera.ViewportToWorldPoint(v3Temp);
		
		// The scale becomes the visible width and height at that depth, so a 1x1 unit mesh exactly
		// fills the view.
		this.transform.localScale = new Vector3(Mathf.Abs(leftBottom.x - rightTop.x), Mathf.Abs(leftBottom.y - rightTop.y), this.transform.localScale.z);
	}

	public void updateTransformWithTk2DCamera()
	{

	}

	public void updateTransformWithTk2DCamera2()
	{
	}
}
