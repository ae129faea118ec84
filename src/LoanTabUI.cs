/*
 * Holds the loan rows and the total-debt text; FindWithLoan returns the first row whose related
 * loan equals the given one, or null when no row matches.
 */
using UnityEngine;

using TMPro;

using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

public class LoanTabUI : MonoBehaviour
{
   public LoanUIItem[] UiItems;

   public TMP_Text totalDept;


   public void SetLoans(Loan[] loans)
   {
      
   }

   public LoanUIItem FindWithLoan(Loan loan)
   {
      foreach (LoanUIItem item in UiItems)
      {
         if (item.GetRelatedLoan() == loan)
         {
            return item;
         }
      }

      return null;
   }
}
