/*
 * Shows toggleObject when switched on and hides it when switched off.
 */
using UnityEngine;

public class ToggleMachineAnim : MachineButtonAnimation
{
    public GameObject toggleObject;

    public override void UseButton(bool b, int functionIndex = 0)
    {
        toggleObject.SetActive(b);
    }
}
