/*
 * Supplies localized mouseover text for an object. When the object is flagged as a barista or
 * customer, the staff or customer name is appended.
 */
using UnityEngine;
using TMPro;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

public class MouseoverInfo : MonoBehaviour
{
    public string translationTable = "Items";
    public string mouseoverName;
    public string mouseoverDescription;
    public bool isCustomer;
    public bool isBarista;


    public string GetName()
    {
        return GetLocalization(mouseoverName);
    }

    public string GetDescription()
    {
        return GetLocalization(mouseoverDescription);
    }

    /// <summary>
    /// Looks up the given key in the translation table.
    /// </summary>
    private string GetLocalization(string key)
    {
        // The barista flag is checked before the customer flag, so an object with both set gets
        // the barista name. The matching component must be on the same GameObject.
        if(isBarista)
        {
            AsyncOperationHandle<string> workerOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync(translationTable, key);
            if (workerOp.IsDone)
            {
                return workerOp.Result+" "+ GetComponent<Barista>()._StaffData.StaffName;
            }
            return "";
        }
        if(isCustomer)
        {
            AsyncOperationHandle<string> consumerOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync(translationTable, key);
            if (consumerOp.IsDone)
            {
                return consumerOp.Result + " " + GetComponent<Customer>().customerName;
            }
            return "";
        }
        // Lookups are not awaited: until the table has loaded, this returns an empty string.
        // Callers only get text once a later call finds the operation done.
        AsyncOperationHandle<string> op = LocalizationSettings.StringDatabase.GetLocalizedStringAsync(translationTable, key);
        if (op.IsDone)
        {
            return op.Result;
        }
        return "";
       
    }
}
