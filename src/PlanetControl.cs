/*
 * Controls a planet's visuals. The Animator bool "play" starts and stops its animation, particles
 * run only while it is unmasked, and masking tints every part and toggles the hidden marks.
 * Flashes are driven by LeanTween through the "_FlashAmount" float on the first part's shared
 * material.
 */
using UnityEngine;
using ____GENERAL_DEFINES;

public class PlanetControl : MonoBehaviour
{
	[Header("NAME")]
	public string title = string.Empty;

	[Header("OTHERS")]
	public 	Animator 			mAnimator;
	public 	SpriteRenderer[] 	hiddenMark;

	[Header("PARTS")]
	public 	SpriteRenderer[] 	rootParts;
	public 	Color[] 			sprPartsColors;
	public ParticleSystem[]		rootParticle;

	public 	GameObject  	BossHpBar; 
	PolygonCollider2D 		m_pc2d;

	bool 					mIsMasked;

	void Start()
	{
		// mAnimator is overwritten with this object's Animator, even if one was set in the
		// inspector.
		mAnimator = GetComponent<Animator>();
		playParticle(false);
		setWhiteOff ();
	}

	public void playAni()
	{
		mAnimator.SetBool("play", true);

		if (!mIsMasked) 
			playParticle (true);
	}

	public void stopAni()
	{
		mAnimator.SetBool("play", false);
		playParticle (false);
	}

	// 리소스 적으로 할당을 아예 없앤다.
	public void changeTo_DisableStatus() {
		for (int i = 0; i < hiddenMark.Length; i++)
			hiddenMark [i].gameObject.SetActive (false);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Unmasking reads sprPartsColors by the same index as rootParts, so it needs at least as many
	/// entries.
	/// </summary>
	public void changeTo_MaskedStatus(bool toBlack_)
	{
		playParticle (false);
		setWhiteOff ();

		Color _value = toBlack_ ? Color.black : Color.white;
		if (toBlack_) 
		{
			for (int i = 0; i < rootParts.Length; i++)
				rootParts [i].color = _value;
		} else {
			for (int i = 0; i < rootParts.Length; i++) 
				rootParts[i].color = (sprPartsColors[i] != Color.white) ? sprPartsColors[i] : _value;
		}

		for (int i = 0; i < hiddenMark.Length; i++) {
			hiddenMark [i].gameObject.SetActive (toBlack_);
			hiddenMark [i].color = Color.white;
		}

		mIsMasked = toBlack_;
	}

	public void doWhiteFlash(float time_ = 0.15f)
	{
		if (LeanTween.isTweening (gameObject))
			LeanTween.cancel (gameObject);

		// Animates from 0.7 down to 0 over time_ seconds. Because the material is shared, every
		// renderer using it flashes together. Cancelling first makes a new flash restart at 0.7.
		LeanTween.value (gameObject, (float value_) => {
			rootParts[0].sharedMaterial.SetFloat("_FlashAmount", value_);
		}, 0.7f, 0, time_);
	}

	public void setWhiteOff()
	{
		if (rootParts != null && rootParts.Length > 0)
		{
			if (LeanTween.isTweening (gameObject))
				LeanTween.cancel (gameObject);
			
			rootParts[0].sharedMaterial.SetFloat("_FlashAmount", 0);
		}
	}

	public float getWhiteValue()
	{
		if (rootParts != null && rootParts.Length > 0)
			return rootParts [0].sharedMaterial.GetFloat ("_FlashAmount");
		return 0;
	}

	public void removeBossHpBarObject()
	{
		// Outside play mode Destroy cannot be used, so DestroyImmediate is called instead.
		if (Application.isPlaying) {
			Destroy (BossHpBar.gameObject);
		} else {
			DestroyImmediate (BossHpBar.gameObject);
		}
	}

	void playParticle(bool start_)
	{
		for (int i = 0; i < rootParticle.Length; i++) 
		{
			if (start_)
				rootParticle [i].Play (true);
			else 
			 	rootParticle [i].Stop(true);
		}
	}
}
