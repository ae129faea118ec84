/*
 * Flips a stored on/off state on each interaction and plays the button animation with it.
 */
using UnityEngine;
using DG.Tweening;


public class MachineAnimTrigger : InteractableItem
{
    private bool _status = false;


    public MachineButtonAnimation machineButtonAnimation;

    public override void interactObject()
    {
       _status = !_status;    
       machineButtonAnimation.UseButton( _status, 0);
    }
}
