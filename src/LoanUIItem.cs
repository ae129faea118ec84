/*
 * Draws one loan row and turns a click into a loan request. Initialize binds the row to its Loan
 * and LoanManager and shows either the days left of a running loan or the full term of an idle
 * one. GetLoan checks popularity gates for rows 1 and 2, asks LoanManager.ActivateLoan, and on
 * success switches the row to its active look.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using Color = UnityEngine.Color;

public class LoanUIItem : MonoBehaviour
{
    public GameObject toolTipObj;
    public GameObject loanActiveButton;
    public TMP_Text amount;
    public TMP_Text cooldownText;
    public GameObject loanButton;
    public GameObject payButton;
    public GameObject activeBorder;
    private LoanManager controller;

    private Loan _loan;
    public int loanIndex = 0;
    /// <summary>
    /// Must run before GetLoan, which calls through controller. Both branches set all three
    /// GameObjects, so a redraw can move a row either way.
    /// </summary>
    public void Initialize(Loan loan, LoanManager controller)
    {
        this.controller = controller;
        _loan = loan;
        amount.text = loan.loanAmount + " $";
        loanActiveButton.SetActive(false);
        if (loan.isLoanOnCooldown)
        {
            loanButton.SetActive(false);
            activeBorder.SetActive(true);
            loanActiveButton.SetActive(true);
            UnlockAnimation();
            // The localized suffix may arrive later; the callback reads the loan's countdown when
            // it fires, not when it was queued.
            var nameOp =  UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase
                .GetLocalizedStringAsync("UI Text", "DaysLeft");
            if (nameOp.IsDone) {
                cooldownText.text = loan.loanCooldown + " " + nameOp.Result;
            }
            else {
                nameOp.Completed += o => {
                    cooldownText.text = loan.loanCooldown + " " + nameOp.Result;
                };
            }
        }
        else
        {
            var nameOp =  UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase
                .GetLocalizedStringAsync("UI Text", "Days");
            if (nameOp.IsDone) {
                cooldownText.text = loan.loanPayTime + " " + nameOp.Result;
            }
            else {
                nameOp.Completed += o => {
                    cooldownText.text = loan.loanPayTime + " " + nameOp.Result;
                };
            }
        
            loanButton.SetActive(true);
            activeBorder.SetActive(false);
            loanActiveButton.SetActive(false);
        }
    }

    public void GetLoan()
    {
        // loanIndex 1 needs popularity level 2 and index 2 needs level 3; any other index has no
        // gate.
        if (loanIndex == 1)
        {
            if (MainSystemController.MainController.cafeController.popularityController.PopularityLevel < 2)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 2);
                return;
            }
        }else if (loanIndex == 2)
        {
            if (MainSystemController.MainController.cafeController.popularityController.PopularityLevel < 3)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 2);
                return;
            }
        }
        if (controller.ActivateLoan(_loan))
        {
            loanButton.SetActive(false);
            activeBorder.SetActive(true);
            loanActiveButton.SetActive(true);
            UnlockAnimation();
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ActiveLoan", 5, true, true, true, true, "!!! ");
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("NewUnlock", 1);
        }
        
    }

    public void UnlockAnimation()
    {
        // Pulses the row: up to 1.25 scale in 0.1 s, then back to 1 in another 0.1 s once the
        // first tween completes.
        transform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.1f).SetEase(Ease.InQuad).onComplete += () =>
        {
            transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutQuad);
        };
    }

    public void ToolTipStatus(bool g)
    {
        toolTipObj.SetActive(g);
    }

    /// <summary>
    /// Null until Initialize has run.
    /// </summary>
    public Loan GetRelatedLoan()
    {
        return _loan;
    }
}
