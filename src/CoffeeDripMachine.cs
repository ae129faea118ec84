using System.Collections;
using UnityEngine;

/// <summary>
/// Filter coffee machine: runs water through the grounds in inputCup and drips the brew of the
/// matching recipe into targetCup, waterRatio millilitres per gram of grounds, then uses the
/// grounds up. A second run call stops it.
/// </summary>
public class CoffeeDripMachine : MachineFunction
{
    public InventoryItem depletedCoffee;
    public float waterRatio = 16f;
    public float flowRate = 10f;
    public float brewTemperature = 90f;

    public override void RunMachine(int index = 0)
    {
        if (isRunning)
        {
            ForceStopMachine();
            return;
        }

        if (baseMachine.electricSwitch && !baseMachine.electricSwitch.isElectricEnable)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 2);
            return;
        }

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

        // Depleted grounds match no recipe, so they are refused like an empty filter.
        var (brewItem, _) = MainSystemController.MainController.cafeController.CalculateMachineContainerRecipe(inputCup, recipeList);
        if (brewItem == null)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "need_fresh_beans");
            return;
        }

        if (targetCup.IsCupFull(0.1f))
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsFull");
            return;
        }

        isRunning = true;
        StartCoroutine(Brew(brewItem));
    }

    /// <summary>
    /// Drips flowRate × machinePower millilitres a second; a full pot ends the brew early.
    /// </summary>
    private IEnumerator Brew(InventoryItem brewItem)
    {
        float brewTarget = inputCup.GetCupTotalAmount() * waterRatio;
        float brewed = 0;
        while (brewed < brewTarget)
        {
            float step = flowRate * machinePower * Time.deltaTime;
            if (targetCup.IsCupFull(step))
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsFull");
                break;
            }

            targetCup.AddFill(new CupFill(brewItem, step, brewTemperature));
            brewed += step;
            yield return new WaitForEndOfFrame();
        }

        inputCup.EmptyContainer();

        isRunning = false;
    }
}
