using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Heats the hand machine's container to 100 degrees, then stops itself.
/// </summary>
public class Kettle : MachineFunction
{
    public BaseHandMachine _baseHandMachine;
    public override void RunHeatMachine()
    {
        if (baseMachine.electricSwitch && !baseMachine.electricSwitch.isElectricEnable)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 2);
            return;
        }
        if (!isRunning)
        {
            if (_baseHandMachine.machineContainer.fillList.Count == 0)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsEmpty", 2);
                return;
            }
            isRunning = true;
            StartCoroutine(HeatCup(machinePower));
        }
        else
        {
            // StopAllCoroutines skips the cleanup after the loop, so the container's temperature
            // restriction is lifted here on a manual stop.
            isRunning = false;
            StopAllCoroutines();
            _baseHandMachine.machineContainer.SetTempChangeRestriction(false);
        }
    }

    public override IEnumerator HeatCup(float increment)
    {
        // The restriction holds for the whole heat cycle and is lifted when the loop ends
        // or the machine is switched off manually.
        _baseHandMachine.machineContainer.SetTempChangeRestriction(true);
        while (isRunning && _baseHandMachine.machineContainer.GetCupTemperature() < 100f)
        {
            _baseHandMachine.machineContainer.HeatCupContent(increment * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        _baseHandMachine.machineContainer.SetTempChangeRestriction(false);
        ForceStopMachine();
    }
}
