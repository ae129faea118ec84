/*
 * Collects customer tips and pays them out. AddTip rolls a chance from GetTipRate and adds a
 * random amount that depends on satisfaction. Interacting moves the whole balance into the
 * player's currency once it reaches the minimum. The box is added to the props system's possible
 * interactions in Start and removed when picked up.
 */
using TorviRa;
using HighlightPlus;
using UnityEngine;

public class TipBox : InteractableItem
{
	public int tipBoxMoneyAmount;
	public int minimumWithdrawMoneyAmount = 1;
	private void Awake()
	{
		this.effect = base.GetComponent<HighlightEffect>();
	}

	void Start()
	{
		MainSystemController.MainController.propsSystem.UpdatePossibleInteractions(this, true);
	}

	void Update()
	{

	}

	public override void pickUpItem()
	{
		if (canPickedUp)
		{
			MainSystemController.MainController.propsSystem.UpdatePossibleInteractions(this, false);
			MainSystemController.MainController.pickupManager.PickupItem(this);
			if (stackParent != null)
			{
				stackParent.removeFromStackList(this);
			}
		}
	}

	public override void interactObject()
	{
		WithdrawMoney();
	}


	public float GetTipRate()
	{
		// Starts at 35. Each unlocked skill adds the rate minus the rate times its value, skill 19
		// first and then 18. For example, 0.9 on skill 19 gives 35 + (35 - 31.5) = 38.5.
		float tipRate = 35;
		if (MainSystemController.MainController.cafeSkillsController.cafeSkills[19].isUnlocked)
		{
			tipRate += tipRate - (tipRate * MainSystemController.MainController.cafeSkillsController.cafeSkills[19].GetSkillValue());
		}
		if (MainSystemController.MainController.cafeSkillsController.cafeSkills[18].isUnlocked)
		{
			tipRate += tipRate - (tipRate * MainSystemController.MainController.cafeSkillsController.cafeSkills[18].GetSkillValue());
		}
		return tipRate;
	}
	public void AddTip(Satisfaction s)
	{
		// In the editor, every call adds 3 with no roll, toast or sound, whatever the
		// satisfaction.
		if (Application.isEditor)
		{
			tipBoxMoneyAmount += 3;
		}
		else
		{
			if (s == Satisfaction.excellent)
			{
				// Random.Range(0, 100) yields 0-99, so a rate of 35 passes on 0-35, a 36% chance.
				// Exclusive upper bounds give 10-30 here, 5-20 for happy and 1-10 for natural;
				// other satisfaction values add nothing.
				if (UnityEngine.Random.Range(0, 100) <= GetTipRate())
				{
					tipBoxMoneyAmount += UnityEngine.Random.Range(10, 31);
					ToastMessageSystem.SendInfoWithTranslation("UI Text", "Tipped", 2f, false, true, true);
					MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CashEarned",1f);
				}
			}
			else if (s == Satisfaction.happy)
			{
				if (UnityEngine.Random.Range(0, 100) <= GetTipRate())
				{
					tipBoxMoneyAmount += UnityEngine.Random.Range(5, 21);
					ToastMessageSystem.SendInfoWithTranslation("UI Text", "Tipped", 2f, false, true, true);
					MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CashEarned", 1f);
				}
			}
			else
				if (s == Satisfaction.natural)
			{
				if (UnityEngine.Random.Range(0, 100) <= GetTipRate())
				{
					tipBoxMoneyAmount += UnityEngine.Random.Range(1, 11);
					ToastMessageSystem.SendInfoWithTranslation("UI Text", "Tipped", 2f, false, true, true);
					MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CashEarned", 1f);
				}
			}
		}
	}

	public void WithdrawMoney()
	{
		MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PickUpItem",1f);
		// The pickup sound plays even when the balance is too small to withdraw.
		if (tipBoxMoneyAmount >= minimumWithdrawMoneyAmount)
		{
			TorviRa.Economy.AddToCurrency(tipBoxMoneyAmount);
			tipBoxMoneyAmount=0;
		
		}
		else
		{
			ToastMessageSystem.SendInfoWithTranslation("UI Text", "NotEnoughMoney", 5f, false);
		}
	}
}
