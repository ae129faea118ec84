/*
 * Fills a sticky note from a coffee recipe for one cup size: the localized name, a size label, and
 * one line per ingredient with its amount in ml. Localized strings arrive asynchronously; finished
 * lookups are applied at once and pending ones on completion. All lines are cleared and all notes
 * hidden before the chosen size is written, so a shorter recipe leaves nothing behind from the
 * previous one.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization.Settings;

public class StickyNotes : MonoBehaviour
{
    public TMP_Text noteLabel;
    public TMP_Text noteDesc;
    public GameObject[] notes;
    public TMP_Text[] noteLineName;
    public TMP_Text[] noteLineDesc;

    public void LoadRecipe(CoffeeRecipe r, int cupSize)
    {
        var nameOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", $"{r.recipeKey}_name");
        if (nameOp.IsDone)
        {
            noteLabel.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += (o) =>
            {
                noteLabel.text = nameOp.Result;
            };
        }

        // Sizes outside 0-3 leave the previous label text in place.
        if (cupSize == 0) { noteDesc.text = "MINI"; }
        else
        if (cupSize == 1) { noteDesc.text = "SML"; }
        else
        if (cupSize == 2) { noteDesc.text = "MED"; }
        else
        if (cupSize == 3) { noteDesc.text = "BIG"; }

        // Picks the last sizeDetails entry whose cupSize matches; with no match it falls back to
        // entry 0.
        int tempSize = 0;
        for (int i = 0; i < r.sizeDetails.Length; i++)
        {
            if (cupSize == ((int)r.sizeDetails[i].cupSize))
            {
                tempSize = i;
            }
        }
        for (int i = 0; i < noteLineName.Length; i++)
        {
            noteLineName[i].text = "";
        }
        for (int i = 0; i < noteLineDesc.Length; i++)
        {
            noteLineDesc[i].text = "";
        }

        for (int i = 0; i < notes.Length; i++)
        {
            notes[i].SetActive(false);
        }


        for (int i = 0; i < r.sizeDetails[tempSize].recipeItems.Length; i++)
        {
            // Ingredients beyond the name labels are dropped: for example, 5 items with 4 labels
            // show the first 4. noteLineDesc and notes share index i, so each needs at least as
            // many entries.
            if (i < noteLineName.Length)
            {
                string temp = "";
                // A per-iteration local, so a late callback fills this line's label.
                TMPro.TMP_Text tempTXT = noteLineName[i];
                var itemOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", r.sizeDetails[tempSize].recipeItems[i].item.getName());
                if (itemOp.IsDone)
                {
                    temp = itemOp.Result;
                    tempTXT.text = temp;
                }
                else
                {
                    itemOp.Completed += (o) =>
                    {
                        temp = itemOp.Result;
                        tempTXT.text = temp;

                    };
                }

                noteLineDesc[i].text = $"{ r.sizeDetails[tempSize].recipeItems[i].amount} ml";
                notes[i].SetActive(true);
            }
        }

    }
}
