/*
 * Creates a row from the billUI prefab under billContent for each added bill, and destroys that
 * row when the bill is removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BillUIController : MonoBehaviour
{
	public GameObject billUI;

	public Transform billContent;

	public List<BillUIElement> billUIElements = new List<BillUIElement>();

	public void AddBill(Bill bill, Action<Bill> onBillPaid)
	{
		GameObject obj = UnityEngine.Object.Instantiate(billUI, billContent);
		BillUIElement component = obj.GetComponent<BillUIElement>();
		component.Initialize(bill, onBillPaid);
		billUIElements.Add(component);
	}

	public void RemoveBill(Bill bill)
	{
		foreach (BillUIElement billUIElement in billUIElements)
		{
			if (billUIElement.GetBill() == bill)
			{
				billUIElements.Remove(billUIElement);
				UnityEngine.Object.Destroy(billUIElement.gameObject);
				// Leaving right after the removal stops the foreach from continuing over a list it
				// has just changed; only the first matching row is removed.
				break;
			}
		}
	}
}
