/*
 * Offers staff candidates for hire, three baristas and three cleaners. RefreshStaffPool fills each
 * array with one generated candidate per experience level 0 to 2, and it runs on enable, at every
 * new day through the Awake subscription, and after each hire. OpenTab shows the chosen type's
 * candidates in the shared UI slots and unlocks the slots by popularity level. HireStaff refuses
 * while wages are unpaid or the target queue already has a barista, then charges the salary,
 * spawns the staff, posts toasts, plays sounds and closes the canvas.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using Random = UnityEngine.Random;

public class EmployeeHiringTabController : MonoBehaviour
{
   public BaristaStaffUIElement[] baristaStaffUIElements;
   /// <summary>
   /// The array length sets the candidate count, and each index is cast to StaffExperience, so that
   /// enum needs values 0 to 2.
   /// </summary>
   private StaffAI.StaffData[] _baristaDatas = new StaffAI.StaffData[3];
   private StaffAI.StaffData[] _cleanerDatas = new StaffAI.StaffData[3];

   BaristaQueue _targetQueue;

   private void OnEnable()
   {
      RefreshStaffPool();
   }

   public void OpenTab(StaffAI.StaffType staffType, BaristaQueue queue = null)
   {
      if (staffType == StaffAI.StaffType.Barista)
      {
         // Only a barista call stores the queue; a cleaner call leaves the previous one. A barista
         // hire reads _targetQueue, so OpenTab with a queue must come first.
         _targetQueue = queue;
      }
      SetStaffDatas(staffType);

      // At popularity level 4, for example, slot 0 is open and slots 1 and 2 stay locked; level 5
      // opens slot 1 and level 8 opens slot 2.
      if (MainSystemController.MainController.cafeController.popularityController.PopularityLevel > 0)
      {
         baristaStaffUIElements[0].lockObject.SetActive(false);
      }
      else
      {
         baristaStaffUIElements[0].lockObject.SetActive(true);
      }
      
      if (MainSystemController.MainController.cafeController.popularityController.PopularityLevel >= 5)
      {
         baristaStaffUIElements[1].lockObject.SetActive(false);
      }
      else
      {
         baristaStaffUIElements[1].lockObject.SetActive(true);
      }
      
      if (MainSystemController.MainController.cafeController.popularityController.PopularityLevel >= 8)
      {
         baristaStaffUIElements[2].lockObject.SetActive(false);
      }
      else
      {
         baristaStaffUIElements[2].lockObject.SetActive(true);
      }
   }
   
   void DisableUIElements()
   {
   }

   void SetStaffDatas(StaffAI.StaffType staffType)
   {
      if (staffType == StaffAI.StaffType.Cleaner)
      {
         SetUIElements(_cleanerDatas);
      } else if (staffType == StaffAI.StaffType.Barista)
      {
         SetUIElements(_baristaDatas);
      }
   }

   void SetUIElements(StaffAI.StaffData[] staffDatas)
   {
      for (int i = 0; i < staffDatas.Length; i++)
      {
         // The guard keeps the loop in bounds when there are fewer UI slots than candidates.
         if (baristaStaffUIElements.Length > i)
         {
            baristaStaffUIElements[i].InitializeHire(staffDatas[i], HireStaff);
         }
      }
   }

   public void HireStaff(StaffAI.StaffData staffData)
   {
      if (MainSystemController.MainController.billController.HasUnpaidBill(BillType.StaffWage))
      {
         ToastMessageSystem.SendInfoWithTranslation("UI Text", "BillsNotPaid", 5f, true, true, false, true, "! ");
         return;
      }
      if (staffData.StaffType == StaffAI.StaffType.Barista && _targetQueue.assignedBarista)
      {
         return;
      }
      
      // When SpendCurrency returns false, nothing is spawned and the pool is left as it was.
      if (!TorviRa.Economy.SpendCurrency(staffData.StaffPropertySet.salary))
      {
         return;
      }
      
      // The arrays get fresh entries, but staffData still refers to the hired candidate, and that
      // is what gets spawned.
      RefreshStaffPool();
      
      if (staffData.StaffType == StaffAI.StaffType.Barista)
      {
         MainSystemController.MainController.StaffManager.SpawnStaff(staffData, _targetQueue);
      }
      else
      {
         MainSystemController.MainController.StaffManager.SpawnStaff(staffData);
      }
      
      ToastMessageSystem.SendInfoWithTranslation("UI Text", "StaffHired",5f, true, true, true, true, "+ ");

      AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "StaffHired");
      // If the lookup has already finished, the result is used now; otherwise the Completed
      // callback posts it once it is ready.
      if (nameOp.IsDone)
      {
         ToastMessageSystem.SendStringMessage(nameOp.Result);
      }
      else
      {
         nameOp.Completed += (AsyncOperationHandle<string> o) =>
         {
            ToastMessageSystem.SendStringMessage(nameOp.Result);
         };
      }
      MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CashSpent", 1f);
      MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("NewUnlock", 1f);
      MainSystemController.MainController._gameUIController.cafeCanvasController.CloseCanvas();
   }


   void Awake()
   {
      MainSystemController.MainController.cafeController.TimeSystem.NewDayAction += RefreshStaffPool;
   }

   void OnDestroy()
   {
      MainSystemController.MainController.cafeController.TimeSystem.NewDayAction -= RefreshStaffPool;
   }

   /// <summary>
   /// day is not read; the parameter lets the method subscribe to NewDayAction and be called bare
   /// elsewhere.
   /// </summary>
   public void RefreshStaffPool(int day = 0)
   {
      for (int i = 0; i < _baristaDatas.Length; i++)
      {
         StaffAI.StaffData data = MainSystemController.MainController.StaffManager.GenerateStaffData(StaffAI.StaffType.Barista, (StaffPropertySet.StaffExperience)i);
         _baristaDatas[i] = data;
      }

      for (int i = 0; i < _cleanerDatas.Length; i++)
      {
         StaffAI.StaffData data = MainSystemController.MainController.StaffManager.GenerateStaffData(StaffAI.StaffType.Cleaner, (StaffPropertySet.StaffExperience)i);
         _cleanerDatas[i] = data;
      }
   }
}
