/*
 * Fills the target cup with ice (recipeList[0].outputItem at -20 degrees) each frame while
 * running. RunMachine starts it when idle and powered, and the electric switch callback starts or
 * stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceMaker : MachineFunction
{
    public override void RunMachine(int index = 0)
    {
        if (!isRunning && baseMachine.electricSwitch && baseMachine.electricSwitch.isElectricEnable)
        {
            isRunning = true;
            StartCoroutine(FillCup(machinePower));
        }
        else if (baseMachine.electricSwitch && !baseMachine.electricSwitch.isElectricEnable)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 2);
        }
        else
        {
            // Reached when the machine is already running or has no electric switch at all; both
            // cases stop it.
            isRunning = false;
            StopAllCoroutines();
        }
    }
    public override IEnumerator FillCup(float machinePower)
    {
        while (isRunning)
        {
            // When the cup is full the loop idles instead of ending, and resumes filling once
            // there is room.
            if(!targetCup.IsCupFull(machinePower * Time.deltaTime))
            {
                targetCup.AddFill(new(recipeList[0].outputItem, machinePower * Time.deltaTime, -20));
            }
            yield return new WaitForEndOfFrame();
        }
        ForceStopMachine();
    }
    public override void ElectricSwitch(bool status)
    {
        if (status)
        {
            // Switching on goes through RunMachine, so its power and state checks still apply.
            RunMachine();
        }
        else
        {
            ForceStopMachine();
        }
    }
}
