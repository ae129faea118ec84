// Stand-in for the character customization kit's CharacterCustomization component
// (AdvancedCustomizableSystem).
using System.IO;
using TMPro;
using UnityEngine;

namespace AdvancedCustomizableSystem
{
    /// <summary>
    /// A customizable character. Keeps the setup text it loads and the name and ready badges shown
    /// above it in the lobby; the body parts are not rebuilt from the setup.
    /// </summary>
    public class CharacterCustomization : MonoBehaviour
    {
        public TMP_Text playerCanvasText;
        public Transform playerCanvas_isReady_READY;
        public Transform playerCanvas_isReady_NotREADY;

        [HideInInspector]
        public string characterData;

        /// <summary>
        /// An empty path reads this character's saved setup,
        /// &lt;persistentDataPath&gt;/&lt;object name&gt;.txt. A missing file keeps the current setup.
        /// </summary>
        public void LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Application.persistentDataPath, name + ".txt");
            if (File.Exists(path))
                characterData = File.ReadAllText(path);
        }

        public void LoadFromString(string data)
        {
            characterData = data;
        }
    }
}
