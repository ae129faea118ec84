/*
 * Pulls an espresso shot from the grounds in inputCup into targetCup. RunMachine checks power,
 * cups, spent grounds and a full target, then starts FillCup; a repeat call while running stops
 * it. FillCup can first drive the grinder to fill inputCup, then picks water, weak espresso or the
 * first recipe output based on the grounds present. It pours 30 or 60 units depending on the
 * dosage toggle and marks the grounds spent. ForceStopMachine also marks them spent, so an
 * interrupted shot uses up the grounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EspressoMachine : MachineFunction
{
    public MachineButtonAnimation dosageButtonAnim;
    public EspressoGFXPourAnimation pourAnim;
    public bool haveBeanHolder;
    public MachineFunction grinder;

    [Header("Output Items")]
    public InventoryItem depletedCoffee;
    public InventoryItem badQualityEspresso;
    public InventoryItem water;

    private bool _doubleDose;

    public override void RunMachine(int index = 0)
    {
        if (!isRunning && baseMachine.electricSwitch.isElectricEnable)
        {
            if (inputCup && targetCup)
            {
                // Spent grounds in inputCup block a new shot. An empty inputCup is allowed and
                // yields water.
                if (inputCup.fillList.Count > 0 && inputCup.fillList[0].GetFillInventoryItem().identifierName == depletedCoffee.identifierName)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "need_fresh_beans");
                    return;
                }
                if (!targetCup.IsCupFull(0.1f))
                {
                    // isRunning is set before the coroutine starts, so a repeat call during
                    // grinding cannot start a second shot.
                    isRunning = true;
                    StartCoroutine(FillCup(machinePower));
                }
                else
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsFull");
                }
            }
            else
            {
                if (inputCup == null)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_input_cup", 2);
                    return;
                }
                if (targetCup == null)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_output_cup", 2);
                    return;
                }
            }
        }
        else
        {
            if (!baseMachine.electricSwitch.isElectricEnable)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 5);
                return;
            }

            //Stop coroutine if exists
            ForceStopMachine();
        }
    }

    /// <summary>
    /// Every fill left in inputCup becomes depletedCoffee, so stopping mid-shot spends the grounds
    /// just as a finished shot does.
    /// </summary>
    public override void ForceStopMachine()
    {
        isRunning = false;
        StopAllCoroutines();
        if (inputCup)
        {
            foreach (var fill in inputCup.fillList)
            {
                fill.SetFillInventoryItem(depletedCoffee);
            }
        }
    }
    public void SetDosage()
    {
        // Each press switches between a single and a double shot, and the button animation
        // follows.
        _doubleDose = !_doubleDose;
        dosageButtonAnim.UseButton(_doubleDose);
    }
    public override IEnumerator FillCup(float _preparationTime)
    {
        CustomEventSystem.TriggerCustomEvent("espresso_machine_run");

        LockCups(true);
        // The grinder is used only when a bean holder is present, the grinder has beans and
        // inputCup is not full. Its target is then pointed at inputCup.
        if(haveBeanHolder && grinder.inputCup.fillList.Count > 0 && !inputCup.IsCupFull())
        {
            grinder.targetCup = inputCup;
            grinder.isRunning = true;
            // The grinder coroutine is started on this component. It runs to completion before
            // pouring, and this machine's StopAllCoroutines also halts it.
            yield return StartCoroutine(grinder.FillCup(1));
        }
        yield return new WaitForEndOfFrame();
        isRunning = true;
        InventoryItem fillItem;
        // The output depends on the grounds. None gives water, and under 15 units gives
        // badQualityEspresso (12 units, for example). 15 or more gives recipeList[0].outputItem.
        if (inputCup.fillList.Count == 0)
        {
            fillItem = water;
        }
        else if (inputCup.GetCupTotalAmount() < 15f)
        {
            fillItem = badQualityEspresso;
        }
        else
        {
            fillItem = recipeList[0].outputItem;
        }

        pourAnim.SetMachineAnimation(fillItem);
        yield return new WaitForEndOfFrame();
        float fillAmount = 0;
        float fillAmountTarget = _doubleDose ? 60 : 30;
        // Each frame adds 4 × deltaTime × machinePower until the dose target is reached or the cup
        // is full. With machinePower 2 at 0.02 s, that is 0.16 per frame, so a 30-unit single
        // takes about 188 frames.
        while (!targetCup.IsCupFull(4f * Time.deltaTime * machinePower) && fillAmount < fillAmountTarget)
        {
            // Each step is added as a separate fill at 95 degrees.
            CupFill item = new(fillItem, 4f * Time.deltaTime * machinePower, 95f);
            targetCup.AddFill(item);
            fillAmount += 4f * Time.deltaTime * machinePower;
            yield return new WaitForEndOfFrame();
        }

        if(targetCup.IsCupFull(4f * Time.deltaTime * machinePower))
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsFull");

        foreach (var fill in inputCup.fillList)
        {
            fill.SetFillInventoryItem(depletedCoffee);
        }
        // Only a shot of the recipe output counts toward the achievement, with a count of 2 for a
        // double.
        if (fillItem == recipeList[0].outputItem)
        {
            CustomEventSystem.TriggerAchivementEvent("espresso_shot", _doubleDose ? 2 : 1);
        }

        CustomEventSystem.TriggerCustomEvent("espresso_machine_run_end");

        // Cleared last, so a new shot can start only after the grounds are marked spent.
        isRunning = false;

    }
}
