using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a fixed machine such as an espresso machine, grinder or blender. It hands itself to
/// each of its functions; a machine restored from a save is initialised by SetItemData, any other
/// machine initialises itself at Start.
/// </summary>
[RequireComponent(typeof(MachineAttributes))]
public class BaseMachine : InteractableItem
{
    [Header("Machine")]
    public MachineType machineType;
    public MachineFunction[] machineFunctions;
    public InteractableItem[] machineAccessories;
    public Skill[] machineSpeedSkill;

    private bool isInitialized;

    void Start()
    {
        if (!isInitialized)
        {
            Initialize(false);
        }
    }

    /// <summary>
    /// Runs once; a loaded machine calls it before its slots are filled, so the slots drop their
    /// prefab contents and take the saved ones.
    /// </summary>
    public void Initialize(bool initializeFromSave)
    {
        isInitialized = true;
        foreach (MachineFunction function in machineFunctions)
        {
            function.Initialize(this, initializeFromSave);
        }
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

    public List<MachineSlot> GetMachineSlots()
    {
        List<MachineSlot> machineSlots = new List<MachineSlot>();
        foreach (MachineFunction function in machineFunctions)
        {
            machineSlots.AddRange(function.slots);
        }

        return machineSlots;
    }
}
