/*
 * Grinds beans from the input container into the target cup while the machine is powered, moving
 * one frame-sized portion at a time. RunMachine checks power, both cups and the state of the
 * beans, then starts the FillCup coroutine. A later call while it is running stops it, so the same
 * entry point turns the grinder on and off. FillCup uses grindSize to pick the output item from
 * grindCoffees, and the grind-size buttons move that index between 1 and the last list entry.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using TMPro;

public class CoffeeGrinder : MachineFunction
{
    public List<InventoryItem> grindCoffees;
    public int grindSize = 1;
    public TMP_Text grindSizeText;
    public InventoryItem depletedCoffee;
    /// <summary>
    /// The checks run in order: both cups present with an input fill, then spent beans in the
    /// input, a full target, an empty input total, and spent grounds already in the target. The
    /// first check that fails shows its toast, and nothing starts.
    /// </summary>
    public override void RunMachine(int index)
    {
        if (!isRunning && baseMachine.electricSwitch.isElectricEnable)
        {
            if (inputCup && inputCup.GetComponent<Container>().fillList.Count > 0 && targetCup)
            {
                if (inputCup.fillList[0].GetFillInventoryItem().identifierName == depletedCoffee.identifierName)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "need_fresh_beans");
                    return;
                }
                if (targetCup.IsCupFull(0.1f))
                {
                    // Cup is full
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsFull");
                    return;
                }
                if (inputCup.GetCupTotalAmount() <= 0)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "need_fresh_beans");
                    return;
                }
                if (targetCup.fillList.Count > 0 && targetCup.fillList[0].GetFillInventoryItem().identifierName == depletedCoffee.identifierName)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "need_fresh_beans");
                    return;
                }
                // isRunning is set before the coroutine starts, so a second call falls into the
                // stop branch instead of starting a parallel grind.
                isRunning = true;
                StartCoroutine(FillCup(machinePower));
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
                if (inputCup.GetComponent<Container>().fillList.Count == 0)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "need_fresh_beans");
                    return;
                }
            }
        }
        else
        {
            if (!baseMachine.electricSwitch.isElectricEnable)
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 2);
                return;
            }

            //Stop coroutine if exists
            ForceStopMachine();
        }
    }
    public override IEnumerator FillCup(float _preparationTime)
    {
        // grindSize indexes grindCoffees directly, so each grind setting maps to one output item.
        // The buttons keep it between 1 and Count - 1.
        InventoryItem fillItem = grindCoffees[grindSize];
        if (targetCup.fillList.Count > 0 && targetCup.fillList[0].GetFillInventoryItem().identifierName == depletedCoffee.identifierName)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "need_fresh_beans", 1, false, true);
            ForceStopMachine();
        }
        while (isRunning)
        {
            // The step scales with frame time. For example, machinePower 10 at 0.02 s per frame
            // moves 0.2 units per frame, or 10 units per second.
            float fillAmount = machinePower * Time.deltaTime;
            if (targetCup.IsCupFull(fillAmount))
            {
                CustomEventSystem.TriggerAchivementEvent("grind_completed");
                ForceStopMachine();
            }
            else if (inputCup.fillList.Count > 0 && inputCup.fillList[0].GetFillAmount() > fillAmount)
            {
                // Beans move only while the first input fill holds more than one frame's step. A
                // smaller remainder reaches the else branch, where the input is emptied without
                // being transferred.
                inputCup.fillList[0].DecreaseFillAmount(fillAmount);
                // Grounds of the same item merge into the existing fill; otherwise a new fill is
                // added. Both cases use 25 degrees.
                if (targetCup.IsContainingFill(fillItem))
                {
                    targetCup.IncreaseFillAmount(new CupFill(fillItem, fillAmount, 25f));
                }
                else
                {
                    CupFill item = new(fillItem, fillAmount, 25f);
                    targetCup.AddFill(item);
                }
            }
            else
            {
                inputCup.EmptyContainer();
                ForceStopMachine();
            }
            // Each iteration waits for the end of the frame, so the next Time.deltaTime matches
            // the step taken.
            yield return new WaitForEndOfFrame();
        }
        // Runs once the loop sees isRunning cleared.
        StopMachineSound();
    }

    public void IncreaseGrindSize()
    {
        MainSystemController.MainController._SoundSystem.ButtonClickPlay();
        // The upper bound is the last index of grindCoffees. At the top the click sound still
        // plays, but nothing changes.
        if (grindSize < grindCoffees.Count - 1)
        {
            grindSize++;
            if (grindSizeText != null)
                grindSizeText.text = grindSize.ToString();
        }
    }

    public void DecreaseGrindSize()
    {
        MainSystemController.MainController._SoundSystem.ButtonClickPlay();
        // The floor is 1, so index 0 of grindCoffees is never reached through these buttons. The
        // default grindSize is also 1.
        if (grindSize > 1)
        {
            grindSize--;
            if (grindSizeText != null)
                grindSizeText.text = grindSize.ToString();
        }
    }
}
