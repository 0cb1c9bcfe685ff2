using System;
using UnityEngine;
using UnityEngine.UI;


public class UGUI_ToggleOptionControl : MonoBehaviour
{
    // 값이 바뀌면 Callback 할 함수 (값, 재시작 필요 여부)
    Action<bool, bool> call_whenToggleChange;
    Action call_whenNeedRestart;

    public Toggle myToggle;
    public bool isNeedRestart = false;

    public void Awake()
    {
        if (myToggle == null)
        {
            myToggle = base.gameObject.GetComponentInChildren<UnityEngine.UI.Toggle>();
        }
    }

    /// <summary>
    /// The callbacks are set before the initial value, so setting it already reports it.
    /// </summary>
    public void init(bool _isOn, Action<bool, bool> _ac, Action _acNeedRestart)
    {
        this.call_whenToggleChange = _ac;
        this.call_whenNeedRestart = _acNeedRestart;
        myToggle.isOn = _isOn;
    }

    // Toggle 의 OnValueChanged 에 연결
    public void onValueChange()
    {
        call_whenToggleChange.Invoke(myToggle.isOn, isNeedRestart);
        if (isNeedRestart && call_whenNeedRestart != null)
        {
            call_whenNeedRestart.Invoke();
        }
    }
}
