/*
 * Runs the hand-held frother mounted on handMachine, whose container holds the milk. RunMachine
 * with index 1 toggles frothing, which waits a fixed delay and then replaces the contents with
 * frotherItem. RunHeatMachine toggles heating toward 100 degrees. Both modes share isRunning, so
 * pressing either button while the other runs stops the machine instead of starting it. While
 * either coroutine runs, LockMachine blocks picking up the machine and sets the container's
 * temperature restriction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandFrother : MachineFunction
{
    public BaseHandMachine handMachine;
    public InventoryItem frotherItem;
    public InventoryItem frothingItem;
    public MachineButtonAnimation heatButtonAnim;
    public MachineButtonAnimation frothButtonAnim;

    public override void RunMachine(int index = 0)
    {
        // Any other index only plays every button animation in machineAnimations.
        if (index == 1) // Hanlde run froth
        {
            if (!isRunning)
            {
                if (handMachine.electricSwitch && !handMachine.electricSwitch.isElectricEnable)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 5);
                    return;
                }

                // An empty container refuses to start and shows a toast.
                if (handMachine.machineContainer.fillList.Count == 0)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsEmpty", 5);
                    return;
                }
                isRunning = true;
                if (frothButtonAnim) frothButtonAnim.UseButton(true);
                // The 10 is passed as the number of seconds to wait before the contents are
                // converted.
                StartCoroutine(FillCup(10));
            } else
            {
                isRunning = false;
                ForceStopMachine();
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
    public override void RunHeatMachine()
    {
        if (!isRunning)
        {
            if (handMachine.electricSwitch && !handMachine.electricSwitch.isElectricEnable)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 5);
                return;
            }
            if (handMachine.machineContainer.fillList.Count == 0)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsEmpty", 5);
                return;
            }
            isRunning = true;
            if (heatButtonAnim) heatButtonAnim.UseButton(true);
            StartCoroutine(HeatCup(machinePower));
        }
        else
        {
            LockMachine(false);
            ForceStopMachine();
            isRunning = false;
        }
    }
    public override void ForceStopMachine()
    {
        // This is the shared stop path: it unlocks the container, releases both buttons and
        // cancels whichever coroutine is running.
        isRunning = false;
        LockMachine(false);
        frothButtonAnim.UseButton(false);
        heatButtonAnim.UseButton(false);
        StopAllCoroutines();
    }
    public override IEnumerator FillCup(float _preparationTime)
    {
        LockMachine(true);
        // Amount and temperature are captured before the wait. For example, 200 units at 60
        // degrees become 200 units of frotherItem at 60 degrees.
        float fillAmount = handMachine.machineContainer.GetCupTotalAmount();
        float fillTemp = handMachine.machineContainer.GetCupTemperature();

        yield return new WaitForSeconds(_preparationTime);
        // An empty container is left as it is, but the machine still stops.
        if (fillAmount > 0)
        {
            handMachine.machineContainer.EmptyContainer();
            handMachine.machineContainer.AddFill(new(frotherItem, fillAmount, fillTemp));
            CustomEventSystem.TriggerAchivementEvent("milk_frothered");
        }

        isRunning = false;
        ForceStopMachine();
        LockMachine(false);
     }

    public override IEnumerator HeatCup(float increment)
    {
        LockMachine(true);
        // Heating ends at 100 degrees or when isRunning is cleared, and each step scales with
        // frame time.
        while (isRunning && handMachine.machineContainer.GetCupTemperature() < 100f)
        {
            handMachine.machineContainer.HeatCupContent(increment * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // Unlocks when heating ends on its own; a manual stop goes through ForceStopMachine
        // instead.
        LockMachine(false);
        isRunning = false;
    }

    /// <summary>
    /// true holds the container's temperature and stops the machine from being picked up; false
    /// reverses both.
    /// </summary>
    void LockMachine(bool status)
    {
        handMachine.machineContainer.SetTempChangeRestriction(status);
        handMachine.canPickedUp = !status;
    }
    /// <summary>
    /// Unlike FillCup, the converted milk is set to 25 degrees instead of keeping its temperature.
    /// </summary>
    public override void OnMachineComplete()
    {
        CustomEventSystem.TriggerAchivementEvent("milk_frothered");
        float fillAmount = handMachine.machineContainer.GetCupTotalAmount();
        handMachine.machineContainer.EmptyContainer();
        handMachine.machineContainer.AddFill(new(frotherItem, fillAmount, 25));
    }
}
