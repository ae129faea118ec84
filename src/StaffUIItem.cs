/*
 * Holds one staff slot's state: the assigned staff data, its type and the callback that dismisses
 * it. The hiring tab calls SetAssignedStaff, which passes the data and callback on to the inner
 * staff element. DismissStaff fires the stored callback, and HireStaff opens the employee hiring
 * tab for this slot.
 */
using System;
using TorviRa;
using UnityEngine;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class StaffUIItem : MonoBehaviour
{
    public int staffIndex;
    public StaffAI.StaffType staffType;
    public GameObject lockedObject;
    public GameObject unlockedObject;
    public BaristaStaffUIElement staffUIElement;
    bool _isUnlocked;
    public StaffAI.StaffData assignedStaff;
    public Action<StaffAI.StaffData> OnStaffDismissed;
    public void SetStatus(bool status, StaffAI.StaffData staffData = null)
    {
        _isUnlocked = status;
        assignedStaff = staffData;
    }

    public void SetAssignedStaff(StaffAI.StaffData data, Action<StaffAI.StaffData> onStaffDismissed)
    {
        OnStaffDismissed = onStaffDismissed;
        assignedStaff = data;
        // With null data only the fields are updated and the visuals keep their state; the hiring
        // tab hides the card itself.
        if (data != null)
        {
            lockedObject.SetActive(false);
            unlockedObject.SetActive(true);
            staffType = data.StaffType;
            staffUIElement.InitializeStaff(data, onStaffDismissed);
        }
    }

    public void DismissStaff()
    {
        OnStaffDismissed?.Invoke(assignedStaff);
    }

    public void HireStaff()
    {
        // The tab at index 15 must carry an EmployeeHiringTabController. Baristas get the queue
        // picked by staffIndex; other staff types get null.
        MainSystemController.MainController._gameUIController.cafeCanvasController.EnableTab(MainSystemController.MainController._gameUIController.cafeCanvasController.tabs[15]);
        MainSystemController.MainController._gameUIController.cafeCanvasController.tabs[15].GetComponent<EmployeeHiringTabController>().OpenTab(staffType, staffType == StaffAI.StaffType.Barista ? MainSystemController.MainController.customerManager.GetQueue(staffIndex) : null);
    }
}
