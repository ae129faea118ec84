using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a machine the player carries, such as a hand grinder, frother, shaker or kettle. Its
/// functions work on machineContainer. A manual machine is worked in interaction mode: every
/// press adds to completionPercentage, and at 100 the functions complete and the mode ends.
/// </summary>
[RequireComponent(typeof(MachineAttributes))]
public class BaseHandMachine : InteractableItem
{
    [Header("Hand Machine")]
    public MachineType machineType;
    public Container machineContainer;
    public MachineFunction[] machineFunctions;
    public Skill[] machineSpeedSkill;
    public bool isManuel;

    /// <summary>
    /// 0 to 100; the interaction slider follows it.
    /// </summary>
    [HideInInspector]
    public float completionPercentage;

    /// <summary>
    /// Hand machines are never initialised by loading, so they always do it here.
    /// </summary>
    void Start()
    {
        foreach (MachineFunction function in machineFunctions)
        {
            function.Initialize(this, false);
        }
    }

    public bool CanMachineRun()
    {
        return machineContainer && machineContainer.fillList.Count > 0;
    }

    /// <summary>
    /// One manual press: index goes to each function's RunMachine, where 0 plays the press, and
    /// amount is added to the completion.
    /// </summary>
    public void RunHandMachine(int index, float amount)
    {
        foreach (MachineFunction function in machineFunctions)
        {
            function.RunMachine(index);
        }

        completionPercentage = Mathf.Min(completionPercentage + amount, 100f);
        if (completionPercentage < 100f)
        {
            return;
        }

        completionPercentage = 0;
        InventoryItem beforeItem = GetContentItem();
        foreach (MachineFunction function in machineFunctions)
        {
            function.OnMachineComplete();
        }

        // The toast names both items only when the content really changed.
        InventoryItem afterItem = GetContentItem();
        if (beforeItem == afterItem)
        {
            beforeItem = null;
            afterItem = null;
        }

        MainSystemController.MainController.utilityController.Action_Interaction(true, true, beforeItem, afterItem);
    }

    public List<MachineFunction> GetFunctionWithType(MachineType type)
    {
        List<MachineFunction> functions = new List<MachineFunction>();
        foreach (MachineFunction function in machineFunctions)
        {
            if (function.functionType == type)
            {
                functions.Add(function);
            }
        }

        return functions;
    }

    private InventoryItem GetContentItem()
    {
        if (machineContainer.fillList.Count == 0)
        {
            return null;
        }

        return machineContainer.fillList[0].GetFillInventoryItem();
    }
}
