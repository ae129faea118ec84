/*
 * Loops a tutorial slider. In increasing mode it fills up to fillLimit, and otherwise it drains
 * down to fillLimit. Each time it reaches the limit it jumps to customResetPoint, or to 0 or 1,
 * and starts again.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FillSliderTutorial : MonoBehaviour
{
    public Slider _slider;
    public float fillLimit;
    public bool customReset;
    public float customResetPoint;

    public bool isIncreasing = true;
    public float speedFactor = 1f;


    /// <summary>
    /// The value moves 2 × speedFactor units per second, so with speedFactor 1 a fill from 0 to a
    /// fillLimit of 1 takes about half a second before it snaps back.
    /// </summary>
    void Update()
    {
        if (isIncreasing == true)
        {
            if (_slider.value < fillLimit)
            {
                _slider.value += Time.deltaTime * 2f * speedFactor;
            }

            if (_slider.value >= fillLimit)
            {
                if (customReset == true)
                {
                    _slider.value = customResetPoint;
                }
                else
                {
                    _slider.value =  0f;
                }
            }
        }
        else
        {
            if (_slider.value > fillLimit)
            {
                _slider.value -= Time.deltaTime * 2f * speedFactor;
            }

            if (_slider.value <= fillLimit)
            {
                if (customReset == true)
                {
                    _slider.value = customResetPoint;
                }
                else
                {
                    // Without a custom reset point, draining restarts from 1, the top of a default
                    // 0–1 slider.
                    _slider.value =  1f;
                }
            }
        }

       

    }
}
