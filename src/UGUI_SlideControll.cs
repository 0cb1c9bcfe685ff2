/*
 * Wraps a UI Slider. Awake looks for one in children, then on the object, when none is assigned.
 * value reads the slider, or 0 without one. onValueChange runs the action stored by init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UGUI_SlideControll : MonoBehaviour
{
    Action call_whenSlideClick;

    public Slider mySlider;

    public float value
    {
        // Returns 0 instead of throwing when no slider was assigned or found.
        get { return (mySlider != null) ? (mySlider.value) : 0; }
        // 유니티 제공 Slide의 값 리턴
    }

    public void Awake()
    {
        findSlider();
    }

    private void findSlider()
    {
        if (mySlider == null)
        {
            mySlider = base.gameObject.GetComponentInChildren<UnityEngine.UI.Slider>();
            if (mySlider == null)
            {
                mySlider = base.gameObject.GetComponent<UnityEngine.UI.Slider>();

                if (mySlider == null)
                {
                    Debug.LogWarning("No slider component found!");
                }
            }
        }
    }

    public void init(Action _ac)
    {
        this.call_whenSlideClick = _ac;
    }

    public void onValueChange()
    {
        // Requires init to have been called, otherwise Invoke on a null action throws.
        call_whenSlideClick.Invoke();
    }
}
