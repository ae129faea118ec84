/*
 * Tracks a fixed set of loans, charges one instalment per game day and keeps each loan's UI row
 * and the total-debt label in step. A row calls ActivateLoan, which credits the loan amount and
 * starts a countdown of loanPayTime days. Each NewDayAction from the time system reaches
 * OnDayChange, which bills one instalment per running loan and recomputes the remaining debt.
 * SetLoans restores saved countdowns and then calls Initialize, so uiController.UiItems must line
 * up index for index with loans.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TorviRa;
using TMPro;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

[Serializable]
public class Loan
{
    public int loanAmount;
    /// <summary>
    /// Repayment length in days and the divisor for the daily instalment, so it must not be zero.
    /// </summary>
    public int loanPayTime;
    public bool loanAvailability;

    public bool isLoanOnCooldown;
    /// <summary>
    /// Days of repayment still owed; set to loanPayTime on activation and lowered by one each day
    /// while isLoanOnCooldown is true.
    /// </summary>
    public int loanCooldown;

    public Loan(int loanAmount, int loanPayTime, bool loanAvailability, bool isLoanOnCooldown, int loanCooldown)
    {
        this.loanAmount = loanAmount;
        this.loanPayTime = loanPayTime;
        this.loanAvailability = loanAvailability;
        this.isLoanOnCooldown = isLoanOnCooldown;
        this.loanCooldown = loanCooldown;
    }
}
public class LoanManager : MonoBehaviour
{
    public LoanTabUI uiController;
    public List<Loan> loans;

    /// <summary>
    /// Copies only the countdown state from _loans by position; amounts and pay times stay as
    /// configured. _loans must not be longer than loans, or indexing throws.
    /// </summary>
    public void SetLoans(List<Loan> _loans)
    {
        for (int i = 0; i < _loans.Count; i++)
        {
            loans[i].loanCooldown = _loans[i].loanCooldown;
            loans[i].isLoanOnCooldown = _loans[i].isLoanOnCooldown;
        }

        Initialize();
    }
    public void Initialize()
    {
        // Subscribed on every Initialize call, so calling it twice makes each day charge twice;
        // OnDisable removes one subscription. The total debt is shown from the loans' state.
        MainSystemController.MainController.cafeController.TimeSystem.NewDayAction += OnDayChange;
        int temp = 0;
        for (int i = 0; i < loans.Count; i++)
        {
            uiController.UiItems[i].Initialize(loans[i], this);
            if (loans[i].isLoanOnCooldown)
            {
                // Remaining debt is the rounded-down instalment times days left: 1000 over 7 days
                // gives 142 per day, so 3 days left adds 426.
                temp += (loans[i].loanAmount / loans[i].loanPayTime) * loans[i].loanCooldown;
            }
        }
        uiController.totalDept.text = temp + " $";
    }

    private void ResetLoans()
    {
        foreach (var loan in loans)
        {
            loan.isLoanOnCooldown = false;
            loan.loanCooldown = 0;
        }
    }
    /// <summary>
    /// A loan whose countdown reaches 0 is billed its last instalment and freed but adds nothing to
    /// the total, so the label shows only instalments still to come.
    /// </summary>
    public void OnDayChange(int day)
    {
        int temp = 0;
        for (int i = 0; i < loans.Count; i++)
        {
            if (loans[i].isLoanOnCooldown)
            {
                loans[i].loanCooldown--;
                MainSystemController.MainController.billController.AddBill(new Bill(BillType.Loan, (loans[i].loanAmount / loans[i].loanPayTime),3));

                if (loans[i].loanCooldown <= 0)
                {
                    //เปิดปุ่มเลือก
                    loans[i].isLoanOnCooldown = false;
                }
                else
                {
                    //อัพเดทเงินที่เหลือ
                    temp += (loans[i].loanAmount / loans[i].loanPayTime)*loans[i].loanCooldown;
                }
                

                // Only rows of loans that were running are redrawn; their Initialize also replays
                // the row's scale pulse.
                uiController.UiItems[i].Initialize(loans[i], this);
            }
            
        }

        uiController.totalDept.text = temp.ToString() + " $"; //update text ตรงนี้
    }
    public bool ActivateLoan(Loan loan)
    {
        for (int i = 0; i < loans.Count; i++)
        {
            // Any loan still on cooldown blocks every request, so only one loan runs at a time.
            if (loans[i].isLoanOnCooldown)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 1, false);
                return false;
            }

            if (!MainSystemController.MainController.cafeController.isTutorialCompleted)
            {
                var nameOp =  UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase
                    .GetLocalizedStringAsync("UI Text", "CompleteTutorialFirst");
                if (nameOp.IsDone) {
                    ToastMessageSystem.sendToastMessage(nameOp.Result, 2);
                }
                else {
                    nameOp.Completed += o => {
                        ToastMessageSystem.sendToastMessage(nameOp.Result, 2);
                    };
                }
                
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "CompleteTutorialFirst", 1, false);
                return false;
            }
        }
        
        
        
        if (loan.isLoanOnCooldown == false)
        {
            loan.isLoanOnCooldown = true;
            // Starting the countdown at loanPayTime makes OnDayChange issue exactly loanPayTime
            // bills.
            loan.loanCooldown = loan.loanPayTime;
            loan.loanAvailability = false;
            //บวกเงิน
            Economy.AddToCurrency(loan.loanAmount);
            // Inside the Unity editor an extra 50000 is credited on top of the loan.
            if (Application.isEditor)
            {
                Economy.AddToCurrency(50000);
            }
            uiController.FindWithLoan(loan).Initialize(loan, this);
            uiController.totalDept.text = loan.loanAmount + " $";
            return true;
        }
        return false;
    }

    private void OnDisable()
    {
        MainSystemController.MainController.cafeController.TimeSystem.NewDayAction -= OnDayChange;
    }
}
