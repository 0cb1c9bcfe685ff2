using UnityEngine;

/// <summary>
/// Base of the debug sub UIs: on Start the controls are wired, then the saved config is applied to
/// them.
/// </summary>
public class SubUIBase : MonoBehaviour
{
	public GameObject debugMainPanel;

	protected virtual void Start()
	{
		initUI();
		applyConfigData();
	}

	public virtual void onActiveDebugMainPanel(bool active_)
	{
		debugMainPanel.SetActive(active_);
	}

	protected virtual void initUI()
	{
	}

	protected virtual void applyConfigData()
	{
	}
}
