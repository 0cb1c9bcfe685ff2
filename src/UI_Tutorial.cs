/*
 * At start, calls OnLocalize on each assigned UILocalize to refresh its text.
 */
using UnityEngine;

public class UI_Tutorial : MonoBehaviour {
	public UILocalize[] UILocals;
	public UIAlphaAni alphaAni;
	void OnDisable()
	{
	}

	// Use this for initialization
	void Start () {
		for(int i=0; i<UILocals.Length; i++){
			UILocals[i].OnLocalize();
		}

	}
}
