/*
 * Shows short messages in a bar. SendInfo instantiates a prefab row under parent, sets its text
 * and lifetime, colours important ones, and rebuilds the bar's layout. Update advances every row's
 * timer, destroys expired rows, and fades the bar's CanvasGroup toward 0 when no rows remain or
 * toward 1 otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoUI : MonoBehaviour
{
    public Transform parent;
    public GameObject infoBar;          // InfoBar
    private CanvasGroup ihfoBarCanvasGroup;

    public GameObject infoUIObject;     // Prefab
    public List<InfoUIObject> uiList;

    public void SendInfo(string message, float duration, bool isImportant = false, bool isPositive = false, bool isCustomString = false, string customText = "")
    {
        // prefab instantiate
        InfoUIObject info = Instantiate(infoUIObject, parent).GetComponent<InfoUIObject>();
        uiList.Add(info);

        // text
        if (isCustomString)
        {
            // customText is placed before message, not after.
            string newMessage = customText + message;
            info.Instantiate(newMessage, duration);
        }
        else
        {
            info.Instantiate(message, duration);
        }

        // Rebuilding at once lets the bar's size include the new row in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(infoBar.GetComponent<RectTransform>());

        if (isImportant)
        {
            // Only important messages are coloured: green when positive, red otherwise.
            if (isPositive)
                info.infoText.color = Color.green;
            else
                info.infoText.color = Color.red;
        }
    }

    private void Start()
    {
        ihfoBarCanvasGroup = infoBar.GetComponent<CanvasGroup>();
    }

    public float fadeSpeed = 5f;

    private void Update()
    {
        // Walking backwards keeps removals from shifting rows that are still to be checked.
        for (int i = uiList.Count - 1; i >= 0; i--)
        {
            uiList[i].UpdateTimer(Time.deltaTime);

            if (uiList[i].GetTimer() >= uiList[i]._duration)
            {
                Destroy(uiList[i].gameObject);
                uiList.Remove(uiList[i]);
            }
        }

        if (uiList.Count == 0)
        {
            // Lerp by fadeSpeed times frame time: at 5 and 0.02 s the alpha closes 10% of the gap
            // each frame, e.g. 1 becomes 0.9.
            ihfoBarCanvasGroup.alpha = Mathf.Lerp(ihfoBarCanvasGroup.alpha, 0f, fadeSpeed * Time.deltaTime);
        }
        else
        {
            ihfoBarCanvasGroup.alpha = Mathf.Lerp(ihfoBarCanvasGroup.alpha, 1f, fadeSpeed * Time.deltaTime);
        }
    }
}
