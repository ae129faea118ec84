/*
 * Queues cargo orders as timed CargoQueue entries, counts them down once per second and turns each
 * expired entry into physical boxes at the delivery point. Every new or restored entry also gets a
 * CargoTruck whose drive is timed to the same duration. The notification bar lists up to three
 * countdowns. Initialize must be called before ordering; until then orders are logged and dropped.
 * CargoQueueUpdated is raised after restoring, ordering and delivering.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine.Localization;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using System;
using UnityEngine.AI;

public class CargoManager : MonoBehaviour
{
    private Vector3 startPos;
    public Transform orderDeliverPosition;
    public static CargoManager instance;

    public CargoNotifyUI cargoNotifyUI;

    List<CargoTruck> _spawnedTrucks = new List<CargoTruck>();

    [Header("Cargo Prefabs")]
    public GameObject[] cargoBox;
    public GameObject warehouseBox;
    Tweener t1;
    public GameObject cargoTruckPrefab;
    public GameObject cargoTruckInitialPoint;

    public GameObject cargoNotifyBar;
    public List<CargoItem> cargoItems=new List<CargoItem>();
    bool canOrder = true;
    bool IsInitialized;
    public Action CargoQueueUpdated;

    public List<CargoQueue> cargoQueue=new List<CargoQueue>();
    float counter;
    string cargoDeliverTranslationText="Cargo In";
    /// <summary>
    /// Setting each remaining time to 1 makes the next one-second tick deliver every entry, because
    /// at least one second is subtracted then. Trucks are destroyed at once and removed back to
    /// front, so removals do not shift entries still to visit.
    /// </summary>
    public void ForceDeliverCargos(){
        foreach(CargoQueue queued in cargoQueue){
            queued.leftDeliverTime=1;
        }
        for (int i =_spawnedTrucks.Count-1 ; i >=0; i--)
        {
            Destroy(_spawnedTrucks[i].gameObject);
            _spawnedTrucks.Remove(_spawnedTrucks[i]);
        }
    }

    public void RemoveFromTruckList(CargoTruck trucks)
    {
        _spawnedTrucks.Remove(trucks);
    }

    void Start()
    {
        // Registers with the main controller on every Start, but the static instance keeps the
        // first manager that started.
        MainSystemController.MainController.cargoManager=this;
        if (instance == null)
        {
            instance = this;
        }

        // Until the localized prefix arrives, countdowns use the built-in "Cargo In" text.
        AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "CargoTime");
        if (nameOp.IsDone)
        {
            cargoDeliverTranslationText = nameOp.Result+" : ";
        }
        else
        {
            nameOp.Completed += (o) => {
                cargoDeliverTranslationText = nameOp.Result+" : ";
            };
        }
    }

    public void Initialize()
    {
        cargoQueue=new List<CargoQueue>(0);
        IsInitialized = true;
    }

    /// <summary>
    /// Adopts the given list itself, not a copy. It spawns one truck per entry using that entry's
    /// remaining time, so restored deliveries resume mid-drive.
    /// </summary>
    public void Initialize(List<CargoQueue> queue)
    {
        cargoQueue=queue;
        IsInitialized = true;
        foreach (CargoQueue currQueue in queue)
        {
            GenerateCargoTruck(currQueue.leftDeliverTime);
        }
        CargoQueueUpdated?.Invoke();
    }
    
    void Update()
    {
        // Frame time piles up until it reaches a second, and then the whole amount, such as 1.02
        // s, is subtracted from each entry.
        counter += Time.deltaTime;
        // Handle Cargo Queue 
        if (counter >= 1)
        {
            if (cargoQueue.Count > 0)
            {
                // TogglePanel(false) fades the bar in. It runs once, when the queue becomes
                // non-empty.
                if (cargoNotifyUI.isDisabled) {
                     cargoNotifyUI.TogglePanel(false);
                }
                // Iterating from the end keeps indices valid while delivered entries are removed.
                for (var i = cargoQueue.Count - 1; i >= 0; i--)
                {
                    cargoQueue[i].leftDeliverTime -= counter;
                    if (cargoQueue[i].leftDeliverTime <= 0)
                    {
                        // Taken off the queue first, so the reserved volume recounted on delivery leaves it out.
                        CargoQueue delivered = cargoQueue[i];
                        cargoQueue.RemoveAt(i);
                        DeliverCargo(delivered);
                    }
                }

                // All texts are hidden and then the first three entries are shown again, so a
                // shrinking queue leaves no stale lines. queueTexts needs an element for each
                // entry shown, up to three.
                cargoNotifyUI.DisableObjects();
                for (int i = 0; i < cargoQueue.Count; i++)
                {
                    if (i > 2) { break; }
                    cargoNotifyUI.queueTexts[i].gameObject.SetActive(true);
                    cargoNotifyUI.queueTexts[i].text = cargoDeliverTranslationText + cargoQueue[i].GetTimeInFormat();
                }
            }else{
                // With an empty queue, the bar's texts are hidden and the bar fades out once.
                if(cargoNotifyUI.isDisabled == false ) {
                    cargoNotifyUI.DisableObjects();
                    cargoNotifyUI.TogglePanel(true);
                }
            }
            counter = 0;
        }

    }

    public void OrderCargo(List<CargoItem> cargoList)
    {
        if (GetInitializationStatus())
        {
            // Times are in seconds: 120 normally, 20 before the tutorial is done, and 5 in the
            // editor in either case. Unlocked skills at indices 2 and 3 multiply the time, so
            // cafeSkills needs at least four entries. With skill values of 0.8 and 0.9, 120
            // becomes 86.4 s.
            float ammountDays = 120f;
            if(!MainSystemController.MainController.cafeController.isTutorialCompleted){
                ammountDays = 20f;
            }
            if(Application.isEditor){
                ammountDays = 5;
            }
            if(MainSystemController.MainController.cafeSkillsController.cafeSkills[2].isUnlocked)
            {
                ammountDays*= MainSystemController.MainController.cafeSkillsController.cafeSkills[2].GetSkillValue();
            }

            if(MainSystemController.MainController.cafeSkillsController.cafeSkills[3].isUnlocked)
            {
                ammountDays*= MainSystemController.MainController.cafeSkillsController.cafeSkills[3].GetSkillValue();
            }

            // The truck gets the same duration, so its arrival matches the delivery.
            GenerateCargoTruck(ammountDays);
            cargoQueue.Add(new CargoQueue(cargoList, ammountDays));
            CargoQueueUpdated?.Invoke();
        }
    }

    /// <summary>
    /// Uses the same timing rules as OrderCargo, but the entry carries warehouse items and sums
    /// their volume.
    /// </summary>
    public void OrderWarehouseCargo(List<WarehouseItem> warehouseList)
    {
        if (GetInitializationStatus())
        {
            float ammountDays = 120f;
            if (!MainSystemController.MainController.cafeController.isTutorialCompleted)
            {
                ammountDays = 20f;
            }
            if (Application.isEditor)
            {
                ammountDays = 5;
            }
            if (MainSystemController.MainController.cafeSkillsController.cafeSkills[2].isUnlocked)
            {
                ammountDays *= MainSystemController.MainController.cafeSkillsController.cafeSkills[2].GetSkillValue();
            }

            if (MainSystemController.MainController.cafeSkillsController.cafeSkills[3].isUnlocked)
            {
                ammountDays *= MainSystemController.MainController.cafeSkillsController.cafeSkills[3].GetSkillValue();
            }

            GenerateCargoTruck(ammountDays);
            cargoQueue.Add(new CargoQueue(warehouseList, ammountDays));
            CargoQueueUpdated?.Invoke();
        }
    }

    void GenerateCargoTruck(float deliveryTime)
    {
        GameObject cargoTruck = Instantiate(cargoTruckPrefab, cargoTruckInitialPoint.transform.position, cargoTruckInitialPoint.transform.rotation);
        _spawnedTrucks.Add(cargoTruck.GetComponent<CargoTruck>());
        cargoTruck.gameObject.SetActive(true);
        cargoTruck.GetComponent<CargoTruck>().StartDeliver(deliveryTime);
    }

    /// <summary>
    /// A warehouse order arrives as one box holding the whole item list. An object order spawns a
    /// randomly chosen box per unit, so amounts 2 and 3 give five boxes.
    /// </summary>
    public void DeliverCargo(CargoQueue queueItem)
    {
        if(queueItem.GetCargoType() == CargoType.WarehouseItem) {
            GameObject boxInstantiated= MainSystemController.MainController.spawnManager.spawnObject(warehouseBox, orderDeliverPosition.position, Quaternion.identity);
            boxInstantiated.GetComponent<WarehouseCargoItem>().warehouseItem=queueItem.GetWarehouseItems();
            // Each box gets a capped spin, a random push of 500 to 1000 along its backward axis
            // and a random torque about this manager's forward axis.
            boxInstantiated.GetComponent<Rigidbody>().maxAngularVelocity = 10;
            boxInstantiated.GetComponent<Rigidbody>().AddForce(-boxInstantiated.transform.forward * UnityEngine.Random.Range(500f, 1000f));
            boxInstantiated.GetComponent<Rigidbody>().AddTorque(transform.forward * UnityEngine.Random.Range(5f, 25f));
            canOrder = true;

            cargoItems.Clear();
        }else if(queueItem.GetCargoType() == CargoType.GameObject) {
            foreach (CargoItem cargo in queueItem.GetCargoItems())
            {
                for (int i = 0; i < cargo.amount; i++)
                {
                    GameObject boxInstantiated= MainSystemController.MainController.spawnManager.spawnObject(cargoBox[UnityEngine.Random.Range(0, cargoBox.Length)], orderDeliverPosition.position, Quaternion.identity);
                    boxInstantiated.GetComponent<CargoObject>().correspodingItem = cargo.InventoryItem;
                    boxInstantiated.GetComponent<CargoObject>().ghostData= cargo.InventoryItem.buildigData;
                    boxInstantiated.GetComponent<Rigidbody>().maxAngularVelocity = 10;
                    boxInstantiated.GetComponent<Rigidbody>().AddForce(-boxInstantiated.transform.forward * UnityEngine.Random.Range(500f, 1000f));
                    boxInstantiated.GetComponent<Rigidbody>().AddTorque(transform.forward * UnityEngine.Random.Range(5f, 25f));
                }
            }
            canOrder = true;

            cargoItems.Clear();
        }


        CargoQueueUpdated?.Invoke();

        // QUEST
        CustomEventSystem.TriggerAchivementEvent("cargo_delivered",1);
        CustomEventSystem.TriggerCustomEvent("cargo_delivered");
    }

    /// <summary>
    /// Logs rather than throws when called before Initialize.
    /// </summary>
    bool GetInitializationStatus()
    {
        if (!IsInitialized)
        {
            Debug.Log("Cargo Manager Has Not Been Initialized Yet");
        }

        return IsInitialized;
    }
}


/// <summary>
/// Holds one pending order and its remaining seconds. The order is either a warehouse item list or
/// a cargo item list, chosen by the constructor and recorded in type.
/// </summary>
[System.Serializable]
public class CargoQueue
{
    CargoType type;
    // Cargos
    List<WarehouseItem> warehouseItems;
    List<CargoItem> cargoItems;
    public float leftDeliverTime;
    public float warehouseVolume;
    CargoTruck cargoTruck;
    public CargoQueue(List<WarehouseItem> warehouseItems, float time)
    {
        this.leftDeliverTime = time;
        this.warehouseItems = warehouseItems;
        type = CargoType.WarehouseItem;
        foreach(WarehouseItem item in this.warehouseItems){
            // Total volume is summed once at construction, so later list changes are not
            // reflected; packs × units per pack × unit volume.
            warehouseVolume+=item.Amount * item.item._shopItemData.amount * item.item.warehouseVolume;
        }
    }

    /// <summary>
    /// Shares the original's cargo item list and copies its time and type. Warehouse items and
    /// volume stay at their defaults.
    /// </summary>
    public CargoQueue(CargoQueue queue){
        this.leftDeliverTime=queue.leftDeliverTime;
        this.cargoItems=queue.cargoItems;
        this.type = queue.type;
    }

    /// <summary>
    /// Object orders keep warehouseVolume at zero.
    /// </summary>
    public CargoQueue(List<CargoItem> cargoItems, float time)
    {
        this.leftDeliverTime = time;
        this.cargoItems = cargoItems;
        type = CargoType.GameObject;
    }

    public CargoType GetCargoType()
    {
        return type;
    }

    public List<WarehouseItem> GetWarehouseItems()
    {
        return warehouseItems;
    }

    public List<CargoItem> GetCargoItems()
    {
        return cargoItems;
    }

    public string GetTimeInFormat()
    {
        // 125.7 s gives min 2 and sec 125 % 60 = 5, shown as "02:05".
        var min = (int)(leftDeliverTime / 60);
        var sec = (int)leftDeliverTime % 60;
        return $"{min.ToString("D2")}:{sec.ToString("D2")}";
    }

}

public class CargoItem
{
    public InventoryItem InventoryItem;
    public CargoType type;
    public int amount;

    /// <summary>
    /// The constructor marks every item as GameObject type.
    /// </summary>
    public CargoItem(InventoryItem inventoryItem, int amount)
    {
        this.InventoryItem=inventoryItem;
        type = CargoType.GameObject;
        this.amount=amount;
    }
}
