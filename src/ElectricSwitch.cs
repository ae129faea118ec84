using System;
using UnityEngine;

/// <summary>
/// Holds the power state for a fixture and registers itself with the fuse box while it is enabled.
/// </summary>
public class ElectricSwitch : MonoBehaviour
{
    public Action<bool> switchChangeAction;
    public bool isElectricEnable;

    void Start()
    {
        // This subscribes in Start but unsubscribes in OnDisable, so re-enabling the object does
        // not add the handler again. It goes first, so the machines that subscribed before it read
        // the new state.
        switchChangeAction = (Action<bool>)OnSwitchChange + switchChangeAction;
        MainSystemController.MainController.FuseBox.UpdateElectricSwitchInteractions(this, true);
    }

    private void OnDisable()
    {
        switchChangeAction -= OnSwitchChange;
        MainSystemController.MainController.FuseBox.UpdateElectricSwitchInteractions(this, false);
    }

    public void OnSwitchChange(bool status)
    {
        isElectricEnable = status;
    }
}
