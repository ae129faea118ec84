/*
 * Holds references to a hint's name and description texts. Its Start and Update are empty, so it
 * does not fill them itself.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

public class Hints : MonoBehaviour
{
    public TMP_Text hintName;
    public TMP_Text hintDesc;

    void Start()
    {
    }


    void Update()
    {
    }
}
