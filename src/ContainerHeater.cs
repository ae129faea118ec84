/*
 * Heats whatever cup sits in the target slot while powered, toggled on and off by RunHeatMachine.
 * Below 100 degrees, HeatCup raises the temperature each frame; above 100, it draws down the first
 * fill and removes it once empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContainerHeater : MachineFunction
{
    public override void RunHeatMachine()
    {
        // A missing electric switch skips this check, so the heater then runs without needing
        // power.
        if (baseMachine.electricSwitch && !baseMachine.electricSwitch.isElectricEnable)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 2);
            return;
        }
        if (!isRunning)
        {
            isRunning = true;
            StartCoroutine(HeatCup(machinePower));
        }
        else
        {
            isRunning = false;
            StopAllCoroutines();
        }
    }
    public override IEnumerator HeatCup(float increment)
    {
        while (isRunning)
        {
            if (targetCup && targetCup.GetCupTemperature() < 100f)
            {
                targetCup.SetTempChangeRestriction(true);
                targetCup.HeatCupContent(increment * Time.deltaTime);
            }
            else if (targetCup && targetCup.GetCupTemperature() > 100f && targetCup.fillList.Count > 0)
            {
                // Above 100 degrees the first fill loses 0.5 units per second. At exactly 100
                // neither branch acts.
                targetCup.fillList[0].DecreaseFillAmount(0.5f * Time.deltaTime);
                if (targetCup.fillList[0].GetFillAmount() <= 0)
                    targetCup.fillList.RemoveAt(0);
            }
            yield return new WaitForEndOfFrame();
        }
    }
    public override void LockCups(bool status)
    {
        // Passing true clears the target cup's temperature-change restriction, and false sets it.
        // With no target cup, nothing happens.
        targetCup?.SetTempChangeRestriction(!status);
    }
}
