using UnityEngine;

/// <summary>
/// A sprite-frame effect: Play shows the frames at the given rate; a play that does not loop hides
/// the object after its last frame, and Stop hides it at once.
/// </summary>
public class Ef_Sprite : MonoBehaviour
{
	public Sprite[] frames;

	private SpriteRenderer mRenderer;
	private bool mLoop;
	private int mFrameRate;
	private float mTime;

	void Awake()
	{
		mRenderer = GetComponent<SpriteRenderer>();
	}

	public void Play(bool loop_, int frameRate_)
	{
		mLoop = loop_;
		mFrameRate = frameRate_;
		mTime = 0f;
		gameObject.SetActive(true);
	}

	public void Stop()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		int index = (int)(mTime * mFrameRate);
		mTime += Time.deltaTime;
		if (index >= frames.Length)
		{
			if (mLoop == false || frames.Length == 0)
			{
				Stop();
				return;
			}
			index %= frames.Length;
		}
		mRenderer.sprite = frames[index];
	}
}
