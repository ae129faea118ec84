/*
 * Replaces a map label's text with its localized version, treating the current text as a key in
 * the Map1_Quests string table. Labels reading exactly W, S, A or D are left unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class MapLocationName : MonoBehaviour
{
    public bool isActive = true;
    public TMP_Text locationText;

    private void Start()
    {

        if (locationText.text == "W" || locationText.text == "S" || locationText.text == "A" || locationText.text == "D")
        {
            return;
        }

        StartCoroutine("CheckTranslateName");
    }

    IEnumerator CheckTranslateName()
    {
        // Waits one second before asking for the string, then applies the result at once if the
        // async lookup has already finished or else when it completes.
        yield return new WaitForSeconds(1f);
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Map1_Quests", locationText.text);

        if (nameOp.IsDone)
        {
            locationText.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                locationText.text = nameOp.Result;
            };
        }
    }
    private void Update()
    {
        
    }
}
