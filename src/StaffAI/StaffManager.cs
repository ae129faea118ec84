/*
 * Hires, spawns and pays café staff. Awake sorts the inspector list of property sets into novice,
 * intermediate and expert pools, and GetRandomPropertySet draws from these when GenerateStaffData
 * builds a new hire. The SpawnStaff overloads instantiate a prefab chosen by gender, record the
 * controller, and then either attach a barista to a queue or install it as the cleaner.
 * LoadCleaner rebuilds a saved cleaner and sets a flag so the saved prefab index is kept.
 * Initialize must run to hook OnDayChange to the new-day event, which adds the cleaner's and both
 * queue baristas' wages into a single bill.
 */
using System;
using System.Collections.Generic;
using BaristaSimulator.Save;
using UnityEngine;

namespace StaffAI
{
    public class StaffManager : MonoBehaviour
    {
        /// <summary>
        /// Split by experience in Awake and searched by each set's own index field in
        /// GetStaffPropertySetByIndex.
        /// </summary>
        public List<StaffPropertySet> StaffPropertySets;

        /// <summary>
        /// Indexed by StaffData.characterIndex, so the index saved for a staff member is only valid
        /// while this array keeps the same order.
        /// </summary>
        public GameObject[] MaleStaffPrefabs;
        public GameObject[] FemaleStaffPrefabs;

        public GameObject[] MaleCleanerPrefabs;
        public GameObject[] FemaleCleanerPrefabs;

        /// <summary>
        /// The spawns shown here only use the first entry.
        /// </summary>
        public Transform [] SpawnPoints;

        public SpawnManager SpawnManager;

        public SaveSystem SaveSystem;

        /// <summary>
        /// The one current cleaner, or null when none is hired; a cleaner spawn overwrites it.
        /// </summary>
        public StaffAIController cleanerAIController;

        public Transform cleanerSpawnPoint;

        /// <summary>
        /// Every spawned controller is appended here.
        /// </summary>
        private List<StaffAIController> _staff = new List<StaffAIController>();

        // Set while LoadCleaner runs so that the cleaner spawner keeps the saved characterIndex.
        private bool _restoringCleaner;
        
        /// <summary>
        /// Filled once in Awake; each pool needs at least one set, because indexing an empty pool
        /// in GetRandomPropertySet throws.
        /// </summary>
        private List<StaffPropertySet> _noviceBaristaDatas = new List<StaffPropertySet>();
        private List<StaffPropertySet> _intermediateBaristaDatas = new List<StaffPropertySet>();
        private List<StaffPropertySet> _expertBaristaDatas = new List<StaffPropertySet>();

        /// <summary>
        /// Runs before Initialize; an experience value outside the three known ones throws and
        /// stops the split partway.
        /// </summary>
        private void Awake()
        {
            foreach (var staffDataObject in StaffPropertySets)
            {
                switch (staffDataObject.Experience)
                {
                    case StaffPropertySet.StaffExperience.Novice:
                        _noviceBaristaDatas.Add(staffDataObject);
                        break;
                    
                    case StaffPropertySet.StaffExperience.Intermediate:
                        _intermediateBaristaDatas.Add(staffDataObject);
                        break;
                    
                    case StaffPropertySet.StaffExperience.Expert:
                        _expertBaristaDatas.Add(staffDataObject);
                        break;
                    
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Each call adds another subscription, so calling it twice would bill wages twice a day.
        /// </summary>
        public void Initialize()
        {
            MainSystemController.MainController.cafeController.TimeSystem.NewDayAction += OnDayChange;
        }

        /// <summary>
        /// Adds up the daily wage of the cleaner and of the baristas on queues 1 and 2. For
        /// example, a cleaner at 40 and one barista at 60 give a single StaffWage bill of 100.
        /// </summary>
        public void OnDayChange(int day)
        {
            float totalWage = 0;
            
            // Unity's object check treats a destroyed controller as false, so a dismissed cleaner
            // adds no wage.
            if (MainSystemController.MainController.StaffManager.cleanerAIController)
            {
                totalWage += MainSystemController.MainController.StaffManager.cleanerAIController.GetDailyWage();
            }

            CustomerManager cm = MainSystemController.MainController.customerManager;
            BaristaQueue queue1 = cm.GetQueue(1);
            BaristaQueue queue2 = cm.GetQueue(2);
            if (queue1.assignedBarista)
            {
                totalWage += queue1.assignedBarista.GetDailyWage();
            }

            if (queue2.assignedBarista)
            {
                totalWage += queue2.assignedBarista.GetDailyWage();
            }

            // On days with no paid staff, no bill is created.
            if (totalWage > 0)
            {
                MainSystemController.MainController.billController.AddBill(new Bill(BillType.StaffWage, totalWage, 1));
            }
        }

        /// <summary>
        /// Matches the set's index field rather than its position in the list, returns the first
        /// match, and returns null if nothing matches.
        /// </summary>
        public StaffPropertySet GetStaffPropertySetByIndex(int index)
        {
            foreach (var propertySet in StaffPropertySets)
            {
                if (propertySet.index == index)
                {
                    return propertySet;
                }
            }

            return null;
        }

        /// <summary>
        /// Only handles the cleaner; clearing the reference stops that wage from being billed the
        /// next day.
        /// </summary>
        public void DismissStaff(StaffData staffData)
        {
            if (cleanerAIController.staffData == staffData)
            {
                Destroy(cleanerAIController.gameObject);
                cleanerAIController = null;
            }
        }

        /// <summary>
        /// Unity's integer Random.Range excludes the upper bound, so the pick is uniform over
        /// positions 0 to Count-1.
        /// </summary>
        public StaffPropertySet GetRandomPropertySet(StaffPropertySet.StaffExperience experience)
        {
            switch (experience)
            {
                case StaffPropertySet.StaffExperience.Novice:
                    return _noviceBaristaDatas[UnityEngine.Random.Range(0, _noviceBaristaDatas.Count)];

                case StaffPropertySet.StaffExperience.Intermediate:
                    return _intermediateBaristaDatas[UnityEngine.Random.Range(0, _intermediateBaristaDatas.Count)];

                case StaffPropertySet.StaffExperience.Expert:
                    return _expertBaristaDatas[UnityEngine.Random.Range(0,  _expertBaristaDatas.Count)];

                default:
                    throw new ArgumentOutOfRangeException(nameof(experience), experience, null);
            }
        }

        /// <summary>
        /// Draws gender as 0 or 1, takes a name that fits that gender from the customer name
        /// source, and picks a random property set of the requested experience; the result is a
        /// level 1 hire.
        /// </summary>
        public StaffData GenerateStaffData(StaffType staffType ,StaffPropertySet.StaffExperience experience)
        {
            int characterIndex = UnityEngine.Random.Range(0, 100);
            int gender = UnityEngine.Random.Range(0, 2);
            return new StaffData(MainSystemController.MainController.customerManager.GetRandomCustomerName(gender),
                GetRandomPropertySet(experience), staffType, gender);
        }

        /// <summary>
        /// Picks a random prefab for the gender and stores its index in staffData so the same look
        /// can be saved. Initialize runs before AssignBarista, and the queue crowd is then
        /// recalculated so customers can spread across the new barista.
        /// </summary>
        public void SpawnStaff(StaffData staffData, BaristaQueue queue)
        {
            var prefabBasedOnGender = staffData.gender == 0? MaleStaffPrefabs : FemaleStaffPrefabs;
            staffData.characterIndex = UnityEngine.Random.Range(0, prefabBasedOnGender.Length);
            var staff = Instantiate(prefabBasedOnGender[staffData.characterIndex], SpawnPoints[0].position, Quaternion.identity);
            var staffController = staff.GetComponent<StaffAIController>();
            _staff.Add(staffController);
            staffController.Initialize(staffData, queue, MainSystemController.MainController.customerManager);
            queue.AssignBarista(staffController);
            MainSystemController.MainController.customerManager.RecalculateQueueCrowd();

        }

        /// <summary>
        /// Only acts when the StaffType is Cleaner. The new controller replaces cleanerAIController
        /// without touching the previous one.
        /// </summary>
        public void SpawnStaff(StaffData staffData) // cleaner spawner
        {
            if (staffData.StaffType == StaffType.Cleaner)
            {
                var prefabBasedOnGender = staffData.gender == 0? MaleCleanerPrefabs : FemaleCleanerPrefabs;
                // A new hire gets a random prefab, while a restore keeps the index it loaded.
                if (!_restoringCleaner)
                {
                    staffData.characterIndex = UnityEngine.Random.Range(0, prefabBasedOnGender.Length);
                }
                
                var staff = Instantiate(prefabBasedOnGender[staffData.characterIndex], SpawnPoints[0].position, Quaternion.identity);
                var staffController = staff.GetComponent<StaffAIController>();
                _staff.Add(staffController);
                cleanerAIController = staffController;
                staffController.Initialize(staffData);
            }
        }

        /// <summary>
        /// Uses the characterIndex already stored in staffData and spawns at the queue's barista
        /// position. Unlike the first overload, it does not recalculate the queue crowd.
        /// </summary>
        public void SpawnStaff(StaffData staffData, BaristaQueue queue, Transform spawnPosition)
        {
            var prefabBasedOnGender = staffData.gender == 0? MaleStaffPrefabs : FemaleStaffPrefabs;
            GameObject staff =  Instantiate(prefabBasedOnGender[staffData.characterIndex], queue.baristaPosition.position, Quaternion.identity);
            StaffAIController staffController = staff.GetComponent<StaffAIController>();
            _staff.Add(staffController);
            staffController.Initialize(staffData, queue, MainSystemController.MainController.customerManager);
            queue.AssignBarista(staffController);
        }

        /// <summary>
        /// Rebuilds a saved cleaner with its saved level and experience. SpawnStaff keeps the
        /// saved CharacterId, so it picks the prefab.
        /// </summary>
        public void LoadCleaner(BaristaData data)
        {
            // The property set is looked up by its saved id, so it is null if no set has that
            // index.
            StaffData staffData = new StaffData(data.StaffName, GetStaffPropertySetByIndex(data.PropertySetId), StaffType.Cleaner, data.Gender,
                data.Level, data.Experience, data.CharacterId);
            _restoringCleaner = true;
            // The finally block clears the flag even if spawning throws, so later cleaner hires
            // still get a random prefab.
            try
            {
                SpawnStaff(staffData);
            }
            finally
            {
                _restoringCleaner = false;
            }
        }
    }
}
