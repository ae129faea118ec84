using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blender: blends the jug in targetCup for blendDuration seconds, then turns a mix that matches
/// one of blenderRecipes into that recipe's mixer item, keeping the total amount and temperature.
/// A second run call stops it.
/// </summary>
public class BlenderFunction : MachineFunction
{
    public List<CoffeeRecipe> blenderRecipes;
    public float blendDuration = 10f;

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

        if (targetCup == null)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_output_cup", 2);
            return;
        }

        if (targetCup.fillList.Count == 0)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsEmpty", 2);
            return;
        }

        // Setting isRunning also locks the jug and starts the shake animation.
        isRunning = true;
        StartCoroutine(Blend(blendDuration));
    }

    private IEnumerator Blend(float duration)
    {
        yield return new WaitForSeconds(duration);

        var (matchingRecipe, executeCount) = MainSystemController.MainController.cafeController.CalculateContainerRecipe(targetCup, blenderRecipes, true);

        // A mix that needs no blending, or matches nothing, is left as it was.
        if (matchingRecipe != null && matchingRecipe.isMixerNeeded && matchingRecipe.mixerItem != null)
        {
            float newAmount = targetCup.GetCupTotalAmount();
            float newTemp = targetCup.GetCupTemperature();
            targetCup.EmptyContainer();
            targetCup.AddFill(new CupFill(matchingRecipe.mixerItem, newAmount, newTemp, executeCount));
        }
        else
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "item_not_suitable", 2);
        }

        isRunning = false;
    }
}
