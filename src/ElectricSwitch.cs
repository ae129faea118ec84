using System;
using UnityEngine;

/// <summary>
/// Holds the power state for a fixture and registers itself with the fuse box while it is enabled.
/// </summary>
public class ElectricSwitch : MonoBehaviour
{
    public Action<bool> switchChangeAction;
    public bool isElectricEnable;

    private bool _started;

    void Start()
    {
        // This subscribes in Start, and again in OnEnable after OnDisable unsubscribed. It goes
        // first, so the machines that subscribed before it read the new state.
        switchChangeAction = (Action<bool>)OnSwitchChange + switchChangeAction;
        MainSystemController.MainController.FuseBox.UpdateElectricSwitchInteractions(this, true);
        _started = true;
    }

    private void OnEnable()
    {
        if (_started)
        {
            Start();
        }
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
