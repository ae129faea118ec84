/*
 * Hand-machine whipper. RunMachine only plays button animation 0, and OnMachineComplete turns the
 * container's contents into whipped output.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WhipCreamer : MachineFunction
{
    public BaseHandMachine       machine;
    public GameObject            shakerObject;
    public InventoryItem         whippingItem;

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
    

    public override void OnMachineComplete()
    {
        // Replaces all fills with one fill of recipeList[0]'s output at the same total amount and
        // 25 degrees. recipeList needs at least one entry.
        var newAmount = machine.machineContainer.GetCupTotalAmount();
        machine.machineContainer.EmptyContainer();
        machine.machineContainer.AddFill(new CupFill(recipeList[0].outputItem, newAmount, 25));
    }
}
