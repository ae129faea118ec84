/*
 * A fuse box lever that gates power to the registered electric switches. It combines the
 * player-set lever state fuseBoxStatus with a supply flag, isElectricityEnable, which unpaid bills
 * can clear. Switches register through UpdateElectricSwitchInteractions and are immediately driven
 * to the current lever state. Flipping the lever tweens it to -65 degrees (on) or 65 degrees (off)
 * and then notifies each switch and OnElectricityChange. ElectricityStatus cuts or restores the
 * supply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using HighlightPlus;

public class FuseBox : InteractableItem
{
    public GameObject[] bulbs;
    public float electricityConsumption = 0f;
    public bool fuseBoxStatus = false;
    public GameObject fuseBoxObject;
    /// <summary>
    /// The current lever tween. Every lever move kills it first, so a new rotation does not overlap
    /// an unfinished one.
    /// </summary>
    Tween t1;

    /// <summary>
    /// Raised with true when the lever turns on. Raised with false when the player turns it off or
    /// the supply is cut. TurnOffTheFuseBox and Init do not raise it.
    /// </summary>
    public Action<bool> OnElectricityChange;

    public List<ElectricSwitch> _electricSwitch = new List<ElectricSwitch>();
    /// <summary>
    /// The supply flag, returned by GetElectricityCutStatus; true means power is supplied.
    /// </summary>
    private bool isElectricityEnable = true;

    /// <summary>
    /// Sets the lever pose and the supply for a restored state without firing events or sounds;
    /// switches are not notified here.
    /// </summary>
    public void Init(bool status, bool electrictyCutStatus)
    {
        fuseBoxStatus = status;
        isElectricityEnable = electrictyCutStatus;
        if (!fuseBoxStatus)
        {
            t1.Kill();
            t1 = fuseBoxObject.transform.DOLocalRotate(new Vector3(65f, 0f, 0f), 0.15f).SetEase(Ease.InQuad);
        }
        else if (fuseBoxStatus)
        {
            t1.Kill();
            t1 = fuseBoxObject.transform.DOLocalRotate(new Vector3(-65f, 0f, 0f), 0.15f).SetEase(Ease.InQuad);
        }
    }

    public bool GetElectricityCutStatus()
    {
        return isElectricityEnable;
    }

    public bool GetFuseBoxStatus()
    {
        return fuseBoxStatus;
    }

    public override void interactObject()
    {
       
        // With no supply the lever cannot move at all; only the unpaid-bills toast and info
        // message are shown.
        if (isElectricityEnable)
        {
            if (fuseBoxStatus == false)
            {
                // Turning on sets the flag, swings the lever to -65, and then notifies the
                // listeners and every registered switch.
                fuseBoxStatus = !fuseBoxStatus;
                t1.Kill();
                t1 = fuseBoxObject.transform.DOLocalRotate(new Vector3(-65f, 0f, 0f), 0.15f).SetEase(Ease.InQuad);
                OnElectricityChange?.Invoke(true);
                foreach (var item in _electricSwitch)
                {
                    item.switchChangeAction.Invoke(true);
                }
                CustomEventSystem.TriggerCustomEvent("fuse_activated");
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ElectricityCame", 1f);
            }else if(fuseBoxStatus == true)
            {
                // During the tutorial the player cannot switch the lever off, although the click
                // sound below still plays.
                if (!MainSystemController.MainController.cafeController.isTutorialCompleted)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "CompleteTutorialFirst", 1f, false, true, false, false, "");
                }
                else
                {
                    fuseBoxStatus = !fuseBoxStatus;
                    t1.Kill();
                    t1 = fuseBoxObject.transform.DOLocalRotate(new Vector3(65f, 0f, 0f), 0.15f).SetEase(Ease.InQuad);
                    OnElectricityChange?.Invoke(false);
                    foreach (var item in _electricSwitch)
                    {
                        if (item != null)
                        {
                            item.switchChangeAction.Invoke(false);
                        }
                    }
                }
            }
            
            // Plays on any interaction while supplied, including refused tutorial ones.
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("FuseBoxSwitch", 1f);
        }else if(!isElectricityEnable)
        {
            ToastMessageSystem.SendToastWithTranslation("UI Text", "BillsNotPaid", 1f, true);
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "BillsNotPaid", 1f, true, false, false, false, "");
        }
    }
    /// <summary>
    /// Acts only while the tutorial is not completed. It turns an on lever off and notifies the
    /// switches, but does not raise OnElectricityChange.
    /// </summary>
    public void TurnOffTheFuseBox()
    {
        if (MainSystemController.MainController.cafeController.isTutorialCompleted)
            return;
        if (fuseBoxStatus == true)
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("FuseBoxSwitch", 1f);
            fuseBoxStatus = !fuseBoxStatus;
            t1.Kill();
            t1 = fuseBoxObject.transform.DOLocalRotate(new Vector3(65f, 0f, 0f), 0.15f).SetEase(Ease.InQuad);
            foreach (var item in _electricSwitch)
            {
                if (item != null)
                {
                    item.switchChangeAction.Invoke(false);
                }
            }
        }
    }
    /// <summary>
    /// On a supply cut, an on fuse is first switched off through interactObject (during the
    /// tutorial, where the player may not, through TurnOffTheFuseBox) so switches are notified;
    /// this must run while isElectricityEnable is still true.
    /// </summary>
    public void ElectricityStatus(bool s)
    {
        if (s == false)
        {
            // Once the supply is already off, repeated cuts do nothing.
            if (isElectricityEnable)
            {
                if (fuseBoxStatus)
                {
                    if (MainSystemController.MainController.cafeController.isTutorialCompleted)
                        interactObject();
                    else
                        TurnOffTheFuseBox();
                }
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound", 1f);
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("FuseBoxSwitch", 1f);
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("FuseBoxSwitch", 1f);
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("FuseBoxSwitch", 1f);
                ToastMessageSystem.SendToastWithTranslation("UI Text", "ElectricityGone", 5f, true);
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ElectricityGone", 5f, false, true, false, true, "!!! ");
                // Both flags are forced false even if the lever was already off. If interactObject
                // ran above, OnElectricityChange has already fired false once and fires false
                // again here.
                fuseBoxStatus = false;
                isElectricityEnable = false;
                OnElectricityChange?.Invoke(false);
            }
        }
        else
        {
            // Restoring supply does not turn the fuse back on; the player must flip it again, which
            // is when the power comes back for the switches and OnElectricityChange.
            if (isElectricityEnable == false)
            {
                
                isElectricityEnable = true;
                ToastMessageSystem.SendToastWithTranslation("UI Text", "ElectricityBack", 3f, true);
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ElectricityBack", 3f, false, true, true, true, "!!! ");
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("ElectricityCame", 1f);
            }
           
        }
    }
    /// <summary>
    /// A registering switch is told the lever state at once; after a supply cut that state is
    /// false, so the switch is turned off.
    /// </summary>
    public void UpdateElectricSwitchInteractions(ElectricSwitch _interactableItem, bool isAdding)
    {
        if (isAdding)
        {
            _electricSwitch.Add(_interactableItem);
            _interactableItem.switchChangeAction.Invoke(fuseBoxStatus);
        }
        else
        {
            // Looks up the ElectricSwitch component before removing it; a switch that is not in
            // the list leaves the list unchanged.
            _electricSwitch.Remove(_interactableItem.GetComponent<ElectricSwitch>());
        }
    }
}
