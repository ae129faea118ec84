/*
 * Fills and shows a hover tooltip for an inventory item: snapHover activates the panel, requests
 * the localized name and description from the "Items" string table, and sets the icon plus the
 * weight and volume texts, while deactivateHover hides it again. Because the lookups are
 * asynchronous, the name and description can appear after the rest of the panel is filled.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

public class HoverItem : MonoBehaviour
{
    public RectTransform hoverSnapBorder;
    public RectTransform contentBox;

    [Header("Hover Setup")]
    public TMP_Text itemName;
    public TMP_Text itemdesc;
    public Image itemIcon;

    [Header("Hover Stat Texts")]
    public TMP_Text weightText;
    public TMP_Text volumeText;

    [Space]
    public TMP_Text thirstRegenText;
    public TMP_Text hungerRegenText;
    public TMP_Text energyRegenText;
    public TMP_Text tirednessRegenText;

    [Header("Stat Windows")]
    public GameObject mainStatWindow;
    public GameObject foodStatWindow;
    public GameObject wearingStatWindow;

    public void snapHover(InventoryItem _item, GameObject snapItem)
    {
        this.gameObject.SetActive(true);

        // The lookup key comes from getName, such as "_apple_name". If the table has already
        // loaded, the result is used at once; otherwise the text is set when the operation
        // completes.
        AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", _item.getName());
        if (nameOp.IsDone)
        {
            itemName.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o => itemName.text = nameOp.Result;
        }

        AsyncOperationHandle<string> discOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", _item.getDescription());
        if (discOp.IsDone)
        {
            itemdesc.text = discOp.Result;
        }
        else
        {
            discOp.Completed += o => itemdesc.text = discOp.Result;
        }
        
        itemIcon.sprite = _item.itemImage;

        // Stat amounts are printed with default float formatting plus a unit suffix, so a weight
        // of 0.5 shows as "0.5KG" under a culture that uses a dot.
        weightText.text = _item.itemStat.weight.statAmount.ToString() + "KG";
        volumeText.text = _item.itemStat.volume.statAmount.ToString() + "L";
    }

    public void deactivateHover()
    {
        this.gameObject.SetActive(false);
    }
}
