/*
 * At start, sizes an orthographic camera so that the target width or height in pixels fills the
 * view at pixelsToUnits pixels per unit.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleWidth2DCamera : MonoBehaviour {

	public enum BaseByWidthOrHeight
	{
		Width = 0,
		Height,

	};

	public BaseByWidthOrHeight baseBy;



	public int targetWidth=640;
	public int targetHeight = 1136;

	public int pixelsToUnits = 100;


	void Start () {

		updateAuto ();
		
	}


	void updateAuto()
	{

		if (baseBy == BaseByWidthOrHeight.Width)
			updateOrthoByWidth ();
		else
			updateOrthoByHeight ();
			
	}

	void updateOrthoByWidth()
	{
		Camera cam = GetComponent<Camera> ();
		
		if(cam.orthographic == true)
		{
			
			// Example: target width 640 on a 1080x1920 screen gives round(640/1080*1920) = 1138
			// pixels tall, so the size is 1138/100/2 = 5.69.
			int numVertScreenUnits = Mathf.RoundToInt((float)targetWidth / (float)Screen.width * (float)Screen.height);
			cam.orthographicSize = numVertScreenUnits / (float)pixelsToUnits / 2.0f;
		}
		
		
	}

	void updateOrthoByHeight()
	{
		Camera cam = GetComponent<Camera> ();

		if (cam.orthographic == true) 
		{
			cam.orthographicSize = (float)targetHeight / (float)pixelsToUnits * 0.5f;
		}
	}

}
