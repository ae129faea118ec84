/*
 * Grinds the contents of a hand-held grinder's container in place. RunMachine with index 1 starts
 * a timed FillCup that locks pickup, waits, then replaces the whole contents with grindedItem at
 * 25 degrees. Any other index plays the button animations. OnMachineComplete does the same
 * conversion without the wait.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HandGrinder : MachineFunction
{
    public BaseHandMachine machine;
    public InventoryItem grindedItem;
    public InventoryItem grindingItem;
    public override void RunMachine(int index = 0)
    {
        if (index == 1) // Handle run grind
        {
            // Presses while grinding are ignored; this method has no stop path.
            if (isRunning) return;
            // A missing electric switch counts as no power here, unlike in the frother.
            if (machine.electricSwitch && machine.electricSwitch.isElectricEnable)
            {
                isRunning = true;
                StartCoroutine(FillCup(10));
            } else
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 2);
            }
        }
        else
        {
            foreach (var anim in machineAnimations)
            {
                anim.UseButton(true);
            }
        }
    }
    public override IEnumerator FillCup(float _preparationTime)
    {
        LockMachine(true);
        yield return new WaitForSeconds(_preparationTime);
        // The amount is read after the wait, so it reflects the container at completion. For
        // example, 18 units of beans become 18 units of grindedItem.
        float fillAmount = machine.machineContainer.GetCupTotalAmount();
        if (fillAmount > 0)
        {
            machine.machineContainer.EmptyContainer();
            machine.machineContainer.AddFill(new(grindedItem, fillAmount, 25));
            CustomEventSystem.TriggerAchivementEvent("grind_completed");
        }
        isRunning = false;
        LockMachine(false);
    }
    void LockMachine(bool status)
    {
        machine.canPickedUp = !status;
    }

    public override void OnMachineComplete()
    {
        CustomEventSystem.TriggerAchivementEvent("grind_completed");
        // Also raises the grind_complete custom event, which the timed path does not.
        CustomEventSystem.TriggerCustomEvent("grind_complete");
        float fillAmount = machine.machineContainer.GetCupTotalAmount();
        machine.machineContainer.EmptyContainer();
        machine.machineContainer.AddFill(new(grindedItem, fillAmount, 25));
    }
}
