using UnityEngine;

/**
 * @class NGUI_ChangePanelClippingType
 * @brief UIPanel의 clipping mode를 편하게 변경
 */
public class NGUI_ChangePanelClippingType : MonoBehaviour
{
	public UIDrawCall.Clipping clippingType = UIDrawCall.Clipping.SoftClip;
	public Vector2 clipSoftness;
	private UIPanel myPanel;
	// Use this for initialization
	void Awake()
	{
		// Applied once, in Awake. Later changes to the fields are not passed to the panel.
		myPanel = GetComponent<UIPanel>();

		if (myPanel)
		{
			myPanel.clipping = clippingType;
			myPanel.clipSoftness = clipSoftness;
		}
	}
}
