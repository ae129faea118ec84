/*
 * Shows a status or prompt above a barista. SetStatus takes the sprite for a customer status from
 * an Odin-serialized dictionary and looks up localized text in the "UI Text" table, keyed by the
 * status name. The text is applied at once if the lookup has already finished, or later when it
 * completes. PromptText writes raw text, shows or hides the icon, and activates the canvas object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine.Localization.Settings;


public class BaristaHeadCanvas : SerializedMonoBehaviour
{
    public Canvas canvas;

    public GameObject statusObj;
    public TMP_Text statusText;
    public Image statusImage;
    [OdinSerialize]
    public Dictionary<Customer.CustomerStatus, Sprite> statusSprites = new Dictionary<Customer.CustomerStatus, Sprite>();

    public GameObject grumbledObj;
    public Image grumbledImage;
    public Sprite[] randomGrumbleSprites;
    public GameObject warningObj;

    
    public void DisableCanvas()
    {
    }


    public void SetStatus(Customer.CustomerStatus status)
    {
        // A status with no sprite entry leaves both the image and the text unchanged.
        if (statusSprites.ContainsKey(status))
        {
            statusImage.sprite = statusSprites[status];

            var opHandle = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", status.ToString());
            // A table that is already loaded can finish the lookup synchronously; otherwise the
            // handler sets the text when the async operation completes.
            if (opHandle.IsDone)
            {
                statusText.text = opHandle.Result;
            }
            else
            {
                opHandle.Completed += (obj) =>
                {
                    statusText.text = obj.Result;
                };
            }
        }
    }




    // PROMPT A WARNING IN THE HEAD CANVAS
    public void PromptText(string promptText, Sprite iconImage = null)
    {
        if (statusText != null)
        {
            statusText.text = promptText;
        }

        // Unity's object truth test treats a null or destroyed sprite as false, so in that case
        // the icon is hidden.
        if (iconImage)
        {
            this.statusImage.gameObject.SetActive(true);
            this.statusImage.sprite = iconImage;
        }
        else
        {
            this.statusImage.gameObject.SetActive(false); // This will disable the anim icon when this appears
        }

        gameObject.SetActive(true);
    }
}
