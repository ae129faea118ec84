/*
 * Shows the two barista slots and the cleaner slot of the staff tab. Each slot is in one of three
 * states: locked, open with nobody assigned (its unlockedObject shown), or filled with the
 * assigned staff's card. The state depends on how many cafe stages are unlocked and whether the
 * matching queue or the staff manager has someone assigned. UpdateTab rebuilds all three on
 * Initialize, on every enable and after each dismissal, so the tab shows changes at once.
 */
using UnityEngine;

public class StaffHiringTabController : MonoBehaviour
{
    public GameObject barista1LockedObject;
    public GameObject barista1UnlockedObject;
    public GameObject baristaHire_1_LockedScreen;
    public GameObject barista2LockedObject;
    public GameObject barista2UnlockedObject;
    public GameObject baristaHire_2_LockedScreen;
    public StaffUIItem baristaStaff1;
    public StaffUIItem baristaStaff2;
    public StaffUIItem cleanerStaff;
    public GameObject cleanerLockedObject;
    public GameObject cleanerUnlockedObject;
    public SelectionButton selectionButton;
    public SelectionButton nonSelectionButton;
    public void Initialize()
    {
        UpdateTab();
    }

    private void OnEnable()
    {
        UpdateTab();
    }

    /// <summary>
    /// Baristas are dismissed through the customer manager. The tab is then rebuilt so the slot
    /// shows as empty.
    /// </summary>
    public void DismissStaff(StaffAI.StaffData staffData)
    {
        MainSystemController.MainController.customerManager.DismissStaff(staffData);
        UpdateTab();
    }

    public void UpdateTab()
    {
        // Unlock thresholds: barista slot 1 from one stage, the cleaner from three, barista slot 2
        // from four. For example, with 3 stages barista 1 and the cleaner are open, while barista
        // 2 shows its locked object.
        var cafeCount = MainSystemController.MainController.environmentUpgradeSystem.GetUnlockedCafeStageCount();

        if (cafeCount >= 4)
        {
            // Slot 2 follows the queue with index 2, and slot 1 below follows index 1.
            var queue = MainSystemController.MainController.customerManager.GetQueue(2);

            barista2LockedObject.SetActive(false);

            if (queue.assignedBarista)
            {
                baristaStaff2.staffUIElement.gameObject.SetActive(true);
                baristaStaff2.SetAssignedStaff(queue.assignedBarista.staffData, DismissStaff);
                // In a filled slot the empty-slot object is hidden so only the staff card shows.
                barista2UnlockedObject.SetActive(false);
            }
            else
            {
                baristaStaff2.staffUIElement.gameObject.SetActive(false);
                barista2UnlockedObject.SetActive(true);
            }
        }
        else
        {
            barista2LockedObject.SetActive(true);
            barista2UnlockedObject.SetActive(false);
            baristaStaff2.staffUIElement.gameObject.SetActive(false);
        }

        if (cafeCount >= 1)
        {
            var queue = MainSystemController.MainController.customerManager.GetQueue(1);

            barista1LockedObject.SetActive(false);

            if (queue.assignedBarista)
            {
                baristaStaff1.staffUIElement.gameObject.SetActive(true);
                baristaStaff1.SetAssignedStaff(queue.assignedBarista.staffData, DismissStaff);
                barista1UnlockedObject.SetActive(false);
            }
            else
            {
                baristaStaff1.staffUIElement.gameObject.SetActive(false);
                barista1UnlockedObject.SetActive(true);
            }
        }
        else
        {
            barista1LockedObject.SetActive(true);
            barista1UnlockedObject.SetActive(false);
            baristaStaff1.staffUIElement.gameObject.SetActive(false);
        }
        
        if (cafeCount >= 3)
        {
            var queue = MainSystemController.MainController.StaffManager.cleanerAIController;

            cleanerLockedObject.SetActive(false);

            if (queue)
            {
                cleanerStaff.staffUIElement.gameObject.SetActive(true);
                // The cleaner is dismissed through StaffManager rather than the customer manager.
                // Its callback therefore does its own dismissal and tab rebuild.
                cleanerStaff.SetAssignedStaff(queue.staffData, (staffData) =>
                {
                    MainSystemController.MainController.StaffManager.DismissStaff(staffData);
                    UpdateTab();
                });
                cleanerUnlockedObject.SetActive(false);
            }
            else
            {
                cleanerStaff.staffUIElement.gameObject.SetActive(false);
                cleanerUnlockedObject.SetActive(true);
            }
        }
        else
        {
            cleanerLockedObject.SetActive(true);
            cleanerUnlockedObject.SetActive(false);
            cleanerStaff.staffUIElement.gameObject.SetActive(false);
        }
    }

    public void StaffToUpgradeEnvironmentTab()
    {
    }
}
