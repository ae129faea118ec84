/*
 * Shaker for a hand machine. RunMachine only plays button animation 0, and OnMachineComplete turns
 * the machine container's contents into the shaken drink of the recipe from shakerRecipes that
 * matches them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShakerFunction : MachineFunction
{
    public  List<CoffeeRecipe> shakerRecipes;
    public  GameObject         shakerObject;

    public override void OnMachineComplete()
    {
        Container machineCup = baseMachine.GetComponent<BaseHandMachine>().machineContainer;


        // The executeCount returned with the match is carried into the new fill.
        var (matchingRecipe, executeCount)  = MainSystemController.MainController.cafeController.CalculateContainerRecipe(machineCup, shakerRecipes, true);
        
        
        // Only a matched recipe that needs shaking and names a shakeItem changes the contents.
        // Otherwise the container is left as it is and a toast is shown.
        if (matchingRecipe != null && matchingRecipe.isShakeNeeded && matchingRecipe.shakeItem != null)
        {
            // The total amount and temperature are read before emptying, so the single new fill
            // keeps them: 200 at 4 becomes 200 of shakeItem at 4.
            float newAmount = machineCup.GetCupTotalAmount();
            float temTemp = machineCup.GetCupTemperature();
            machineCup.EmptyContainer();
            machineCup.AddFill(new CupFill(matchingRecipe.shakeItem, newAmount, temTemp, executeCount));
        }
        else
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "shaker_not_enough_source", 5, false, true);
        }
    }

    /// <summary>
    /// Only index 0 does anything, and it does not set isRunning.
    /// </summary>
    public override void RunMachine(int index = 0)
    {
        if (index == 0)
        {
            foreach (var VARIABLE in machineAnimations)
            {
                VARIABLE.UseButton(true, 0);
            }
        }
    }
}
