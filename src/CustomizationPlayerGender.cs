/*
 * Shows either the male or the female character object and remembers which one is active. The
 * later calls, which load customization data, set the name text and toggle the ready indicators,
 * all act on that remembered object. setGender has to run before setCharacterData, while
 * setReadyStatus does nothing until a character has been chosen.
 */
using UnityEngine;
using AdvancedCustomizableSystem;

public class CustomizationPlayerGender : MonoBehaviour
{
    public GameObject maleChar;
    public GameObject femaleChar;
    GameObject activeCharacter;
    public void setGender(int genderIndex) {
        // Only index 0 selects the male character; any other value, including negatives, selects
        // the female one.
        if (genderIndex == 0) {
            maleChar.SetActive(true); femaleChar.SetActive(false); activeCharacter = maleChar;
        }
            
        else {
            maleChar.SetActive(false); femaleChar.SetActive(true); activeCharacter = femaleChar;
        }
    }
    /// <summary>
    /// Reads the CharacterCustomization component from whichever character setGender last
    /// activated.
    /// </summary>
    public void setCharacterData(string characterStringData, string characterName) {
        activeCharacter.GetComponent<CharacterCustomization>().LoadFromString(characterStringData);
        activeCharacter.GetComponent<CharacterCustomization>().playerCanvasText.text = characterName;
    }
    /// <summary>
    /// Shows exactly one of the READY / NotREADY indicators, so the two never appear together.
    /// </summary>
    public void setReadyStatus(bool _status) {
        if (activeCharacter != null) {
            if (_status) {
                activeCharacter.GetComponent<CharacterCustomization>().playerCanvas_isReady_READY.gameObject.SetActive(true);
                activeCharacter.GetComponent<CharacterCustomization>().playerCanvas_isReady_NotREADY.gameObject.SetActive(false);
            }
            else {
                activeCharacter.GetComponent<CharacterCustomization>().playerCanvas_isReady_READY.gameObject.SetActive(false);
                activeCharacter.GetComponent<CharacterCustomization>().playerCanvas_isReady_NotREADY.gameObject.SetActive(true);
            }
        }
    }
}
