/*
 * Holds one message row's text, lifetime and elapsed time; InfoUI sets them through Instantiate,
 * adds frame time through UpdateTimer, and removes the row once GetTimer reaches _duration.
 */
using UnityEngine;
using TMPro;

public class InfoUIObject : MonoBehaviour
{
    public TMP_Text infoText;

    public float _duration;
    private float _timer;

    public void Instantiate(string text, float duration)
    {
        infoText.text = text;
        this._duration = duration;
    }

    public void UpdateTimer(float timer)
    {
        _timer += timer;
    }

    public float GetTimer()
    {
        return _timer;
    }
}
