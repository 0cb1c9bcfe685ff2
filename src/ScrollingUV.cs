/*
 * Scrolls a material's texture offset over time and sets its vertical tiling from a speed preset.
 * Awake caches the material's starting offset and scale, and stop restores that scale. Once auto
 * scroll is on, Update adds uvAniSpeed times frame time to an offset accumulated from zero. The
 * easy-parameter method maps a HowFast preset to a speed from speedStep and a tiling from
 * texTileStep. doScroll_forOneFrame instead advances a single frame, using a speed given relative
 * to a maximum.
 */
using UnityEngine;

public class ScrollingUV : MonoBehaviour {

	public enum ScrollTo
	{
		upside = 0,
		downside,
	};



	public enum HowFast
	{
		veryslow = 0, 
		slow,
		standard,
		fast,
		veryfast,
		crazyfast
	}

	public int materialIndex = 0;


	public Vector2 uvAniSpeed = Vector2.zero;


	/// <summary>
	/// Indexed by HowFast value: from 0.15 UV units per second for veryslow up to 4 for crazyfast.
	/// </summary>
	private float[] speedStep = new float[]{0.15f, 0.4f,1f, 2f, 3f, 4f};

	/// <summary>
	/// Vertical tiling per HowFast preset, indexed the same way as speedStep.
	/// </summary>
	private float[] texTileStep = new float[]{0.5f, 0.5f, 0.5f, 0.2f, 0.1f, 0.02f};
	
	public string textureName = "_MainTex";

	private Vector2 nowUVOffset = Vector2.zero;

	private Vector2 cacheUVOffset = Vector2.zero;
	private Vector2 cacheUVScale = Vector2.zero;
	
	private Renderer mRenderer;

	private bool mAutoScrollOn = false;

	private HowFast mHowFastCache = HowFast.standard;
	/// <summary>
	///  !!!! we support only 2d x,y scroll
	/// </summary>
	void Awake()
	{
		if(mRenderer == null)
		
			mRenderer = gameObject.GetComponent<Renderer>();

		// Renderer.materials returns per-renderer material instances, so the changes here affect
		// only this renderer.
		Vector2 offset = mRenderer.materials[materialIndex].GetTextureOffset(textureName);
		
		cacheUVOffset = new Vector2(offset.x, offset.y);

		offset = mRenderer.materials[materialIndex].GetTextureScale(textureName);
		
		cacheUVScale = new Vector2(offset.x, offset.y);
	}

	void OnEnable () {

		if(mRenderer == null)
		{
			mRenderer = gameObject.GetComponent<Renderer>();
		}
	}
	
	// Update is called once per frame
	void Update () {
			
		if(mAutoScrollOn)
		{
			// The offset keeps advancing while the renderer is disabled; only the write to the
			// material is skipped.
			nowUVOffset += uvAniSpeed * Time.deltaTime;

			if(mRenderer.enabled)
			{
				mRenderer.materials[materialIndex].SetTextureOffset(textureName, nowUVOffset);
			}
		}
	}

		private void changeTexTileSize(float x_, float y_)
		{
			mRenderer.materials[materialIndex].SetTextureScale(textureName, new Vector2(x_, y_));


		}

		public void startWithLowSpeedParam(float xs_, float ys_, bool autoScrollOn_ = false)
		{

			uvAniSpeed = new Vector2(xs_, ys_);	

			if(autoScrollOn_)
			{
				if(mAutoScrollOn == false)
				{
					mAutoScrollOn = true;
				}
			}
		}



		public void startAutoScroll()
		{
			mAutoScrollOn = true;
		}
		public void changeSpeed(float xs_, float ys_)
		{

			uvAniSpeed = new Vector2(xs_, ys_);
		}

		public void stop()
		{
			mAutoScrollOn = false;

			
			
			// Stopping restores the cached tiling but leaves the current offset in place.
			changeTexTileSize(cacheUVScale.x, cacheUVScale.y);
		}

		public void startAutoScrollWithEasyParam(ScrollTo scrollTo_,HowFast howFast_)
		{
			
			// Upside negates the preset speed; for example, upside with fast gives a y speed of -2
			// and a tiling of 0.2.
			float speedVal = (scrollTo_ == ScrollTo.downside)?(speedStep[(int)howFast_]):(-speedStep[(int)howFast_]);



			if((scrollTo_ == ScrollingUV.ScrollTo.downside) || (scrollTo_ == ScrollingUV.ScrollTo.upside))
			{
				changeSpeed(uvAniSpeed.x, speedVal);
				
				changeTexTileSize(cacheUVScale.x, texTileStep[(int)howFast_]);

				if (mAutoScrollOn == false) {
					mAutoScrollOn = true;
				}
			}





		}

			
		public void doScroll_forOneFrame(ScrollTo scrollTo_, float speed_, float maxSpeed_)
		{
			
			// Used only to pick the tiling step when speed_ is above 50.
			HowFast speedParam = findCorrectSpeedParam(speed_, maxSpeed_);

			// Lerp clamps the ratio to 0..1, so speed maps onto 0..3, the veryfast step; for
			// example, 60 of 120 gives 1.5.
			float speedVal = Mathf.Lerp(0, speedStep[speedStep.Length-2], speed_/maxSpeed_);



			if(scrollTo_ == ScrollTo.upside)
			{
				speedVal = -speedVal;
			}



			if((scrollTo_ == ScrollingUV.ScrollTo.downside) || (scrollTo_ == ScrollingUV.ScrollTo.upside))
			{
				changeSpeed(uvAniSpeed.x, speedVal);

				// At speeds of 50 or less, in speed_'s own units, the original tiling is kept.
				if(speed_ <= 50.0f)
				{
					changeTexTileSize(cacheUVScale.x, cacheUVScale.y);

				}
				else
				{
					changeTexTileSize(cacheUVScale.x, texTileStep[(int)speedParam]);
				}

					// The offset advances here directly, so this works without auto scroll.
					nowUVOffset += uvAniSpeed * Time.deltaTime;

					mRenderer.materials[materialIndex].SetTextureOffset(textureName, nowUVOffset);


			}

		

		}

		public static HowFast findCorrectSpeedParam(float nowSpeed, float maxSpeed)
		{

			float percent = nowSpeed / maxSpeed;

			// The clamped ratio maps onto 0..3 and rounds up: 0 gives veryslow, 0.2 gives slow,
			// 0.5 gives standard (ceil 1.5 = 2), and 1 gives fast.
			return (HowFast)Mathf.CeilToInt(Mathf.Lerp(0, 3, percent)); 
		}
}
