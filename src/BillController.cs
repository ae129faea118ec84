/*
 * Keeps the list of open bills, mirrors it into BillUIController, and registers DayChange on the
 * time system's new-day event. Each day every bill moves one day closer to due. An overdue
 * electricity bill cuts the power, an overdue staff wage dismisses staff, and any other overdue
 * bill is removed and calls the police. Paying a bill spends currency, removes the bill and
 * recomputes the power state.
 */
using System.Collections.Generic;
using UnityEngine;

public class BillController : MonoBehaviour
{
	public BillUIController uiController;

	public List<Bill> bills;

	/// <summary>
	/// This overload keeps the existing bills list, so that list must already be assigned before
	/// AddBill or DayChange run.
	/// </summary>
	public void Initialize()
	{
		MainSystemController.MainController.cafeController.TimeSystem.NewDayAction += DayChange;
	}

	public void Initialize(List<Bill> billList)
	{
		bills = billList;
		foreach (Bill bill in billList)
		{
			uiController.AddBill(bill, PayBill);
		}
		MainSystemController.MainController.cafeController.TimeSystem.NewDayAction += DayChange;
	}

	public void AddBill(Bill bill)
	{
		bills.Add(bill);
		uiController.AddBill(bill, PayBill);
		ToastMessageSystem.SendInfoWithTranslation("UI Text", "NewBill", 5f, false, false, false, false, "");
	}

	public void RemoveBill(Bill bill)
	{
		bills.Remove(bill);
	}

	public void PayBill(Bill bill)
	{
		// If SpendCurrency returns false, nothing changes and the bill stays open.
		if (TorviRa.Economy.SpendCurrency(bill.cost))
		{
			uiController.RemoveBill(bill);
			RemoveBill(bill);
			ToastMessageSystem.SendInfoWithTranslation("UI Text", "BillPaid", 5f, false, false, false, false, "");
			bool isTherePendingBill = false;
			// After removal, power returns only if no other electricity bill is still overdue;
			// bills that are not yet due do not count.
			for (int i = bills.Count - 1; i >= 0; i--)
			{
				if (bills[i].daysLeft <= 0 && bills[i].type == BillType.Electricity)
				{
					MainSystemController.MainController.FuseBox.ElectricityStatus(false);
					isTherePendingBill = true;
				}
			}
			if (isTherePendingBill)
			{
				MainSystemController.MainController.FuseBox.ElectricityStatus(false);
			}
			else
			{
				MainSystemController.MainController.FuseBox.ElectricityStatus(true);
			}
		}
	}

	public bool HasUnpaidBill(BillType billType)
	{
		foreach (Bill bill in bills)
		{
			if (bill.daysLeft <= 0 && bill.type == billType)
			{
				return true;
			}
		}
		return false;
	}

	public void DayChange(int day)
	{
		bool isTherePendingBill = false;
		// Walks backwards so that removing bills[i] in the last branch does not shift the bills
		// still to be visited.
		for (int i = bills.Count - 1; i >= 0; i--)
		{
			bills[i].daysLeft--;
			bills[i].UpdateUI();
			// A bill created with daysLeft 1 reaches 0 at the next day change and is treated as
			// overdue then and on every later day.
			if (bills[i].daysLeft <= 0)
			{
				if (bills[i].type == BillType.Electricity)
				{
					MainSystemController.MainController.FuseBox.ElectricityStatus(false);
					isTherePendingBill = true;
				}
				else if (bills[i].type == BillType.StaffWage)
				{
					CustomerManager customerManager = MainSystemController.MainController.customerManager;
					// The bool cast uses Unity's object test, so a missing or destroyed barista is
					// skipped.
					if ((bool)customerManager.GetQueue(1).assignedBarista)
					{
						customerManager.DismissStaff(customerManager.GetQueue(1).assignedBarista.staffData);
					}
					if ((bool)customerManager.GetQueue(2).assignedBarista)
					{
						customerManager.DismissStaff(customerManager.GetQueue(2).assignedBarista.staffData);
					}
					if ((bool)MainSystemController.MainController.StaffManager.cleanerAIController)
					{
						MainSystemController.MainController.StaffManager.DismissStaff(MainSystemController.MainController.StaffManager.cleanerAIController.staffData);
					}
				}
				else
				{
					uiController.RemoveBill(bills[i]);
					RemoveBill(bills[i]);
					MainSystemController.MainController.policeManager.PoliceAmbush();
				}
			}
		}
		// Power is set once more after the loop, so it comes back on only when no overdue
		// electricity bill remains.
		if (isTherePendingBill)
		{
			MainSystemController.MainController.FuseBox.ElectricityStatus(false);
		}
		else
		{
			MainSystemController.MainController.FuseBox.ElectricityStatus(true);
		}
	}

	private void OnDisable()
	{
		MainSystemController.MainController.cafeController.TimeSystem.NewDayAction -= DayChange;
	}
}
