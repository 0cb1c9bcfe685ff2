/*
 * Stores an action through init and runs it each time onClikc is called; init must come first.
 */
using System;
using UnityEngine;


public class UGUI_ButtonControl : MonoBehaviour
{
    // OnClickButton에 Callback 할 함수

    Action call_whenButtonClick;

    public void init(Action _ac)
    {
        this.call_whenButtonClick = _ac;
    }

    public void onClikc ()
    {
        // Throws NullReferenceException if init was never called.
        call_whenButtonClick.Invoke();
    }
}
