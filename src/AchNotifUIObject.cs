/*
 * Holds the popup's text fields, icon, exclamation sprite and label objects for the notifier to
 * fill in, plus a simple accumulating timer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AchNotifUIObject : MonoBehaviour
{

    public TMP_Text infoText;
    public Image icon;
    public Sprite exclamationSprite;
    public TMP_Text notifyText;

    public GameObject unlockedText;
    public GameObject defaultUnlockedText;

    public float _duration;
    private float _timer;


    public void Instantiate(string text, float duration)
    {
        infoText.text = text;
        _duration = duration;
    }

    /// <summary>
    /// Adds the given amount to the running total; nothing here resets it.
    /// </summary>
    public void UpdateTimer(float timer)
    {
        _timer += timer;
    }

    public float GetTimer()
    {
        return _timer;
    }

    public void SetUnlockedText()
    {
        unlockedText.SetActive(false);
        defaultUnlockedText.SetActive(true);
    }

}
