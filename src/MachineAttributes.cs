using UnityEngine;

/// <summary>
/// Sits on a machine's root and tells whether any of its functions is running. Every function
/// reports here whenever its running state is set.
/// </summary>
public class MachineAttributes : MonoBehaviour
{
    public bool MachineStatus { get; private set; }

    public void MachineStatusChange()
    {
        MachineFunction[] functions;
        if (GetComponent<BaseMachine>())
        {
            functions = GetComponent<BaseMachine>().machineFunctions;
        }
        else if (GetComponent<BaseHandMachine>())
        {
            functions = GetComponent<BaseHandMachine>().machineFunctions;
        }
        else
        {
            functions = GetComponentsInChildren<MachineFunction>();
        }

        bool isAnyRunning = false;
        foreach (MachineFunction function in functions)
        {
            if (function && function.isRunning)
            {
                isAnyRunning = true;
            }
        }

        MachineStatus = isAnyRunning;
    }
}
