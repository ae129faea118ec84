/*
 * Shows one bill as a row: a localized name and an icon chosen by bill type, the due days and
 * cost, and a slider for the days left. Initialize links the bill back to this row so
 * Bill.UpdateUI can refresh the slider after each day change. PayBill forwards the bill to the
 * callback given at setup.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

public class BillUIElement : MonoBehaviour
{
	public TMP_Text billName;

	public TMP_Text amount;

	private Bill _bill;

	public Image billImage;

	public Slider dueDaySlider;
	
	public Sprite[] billIconList;

	private Action<Bill> _onBillPaid;

	public void Initialize(Bill bill, Action<Bill> onBillPaid)
	{
		_onBillPaid = onBillPaid;
		_bill = bill;

		AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "DueDay");
		if (nameOp.IsDone)
		{
			// For daysLeft 3 and cost 120 this shows the localized due-day word, then "3", then "
			// - $120" in green.
			amount.text = nameOp.Result + " " + bill.daysLeft + "<color=green> - $" + bill.cost + "</color>";
		}
		else
		{
			nameOp.Completed += delegate
			{
				amount.text = nameOp.Result + " " + bill.daysLeft + "<color=green> - $" + bill.cost + "</color>";
			};
		}
		dueDaySlider.value = bill.daysLeft;
		//change bill detail depend on the bill type. Setup the Localisation Text und Image
		string amountDatabaseKey = "";
		if (bill.type == BillType.Electricity)
		{
			amountDatabaseKey = "Electricity";
			billImage.sprite = billIconList[0];
		}
		else if (bill.type == BillType.Loan)
		{
			amountDatabaseKey = "Loan";
			// Loan and wage bills use index 8, so billIconList needs at least nine sprites.
			billImage.sprite = billIconList[8];
		}
		else if (bill.type == BillType.Rent)
		{
			amountDatabaseKey = "Rent";
			billImage.sprite = billIconList[5];
		}
		else if (bill.type == BillType.Water)
		{
			amountDatabaseKey = "Water";
			billImage.sprite = billIconList[1];
		}
		else if (bill.type == BillType.StaffWage)
		{
			amountDatabaseKey = "Wage";
			billImage.sprite = billIconList[8];
		}
		else
		{
			amountDatabaseKey = "Others";
			billImage.sprite = billIconList[0];
		}


		AsyncOperationHandle<string> nameOp2 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", amountDatabaseKey);
		if (nameOp2.IsDone)
		{
			billName.text = nameOp2.Result;
		}
		else
		{
			nameOp2.Completed += delegate
			{
				billName.text = nameOp2.Result;
			};
		}
		_bill.uiElement = this;
	}

	public void PayBill()
	{
		// Initialize must run first, because the callback is invoked without a null check.
		_onBillPaid.Invoke(_bill);
	}

	public void SetBill()
	{
	}

	public Bill GetBill()
	{
		return _bill;
	}

	public void UpdateUI()
	{
		// Only the slider is refreshed; the due-day text keeps the value it got at setup.
		dueDaySlider.value = _bill.daysLeft;
	}

	private void SetImage()
	{
	}
}
