/*
 * Serializable record of one bill: its type, cost, days until due, and the UI row showing it.
 */
using System;
using UnityEngine;

[Serializable]
public class Bill
{
	public BillType type;

	public float cost;

	public int daysLeft;

	public BillUIElement uiElement;

	public Bill(BillType type, float cost, int daysLeft)
	{
		this.type = type;
		this.cost = cost;
		this.daysLeft = daysLeft;
	}

	public void UpdateUI()
	{
		if (uiElement != null)
		{
			uiElement.UpdateUI();
		}
	}
}
