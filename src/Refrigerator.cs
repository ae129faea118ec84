/*
 * Powered fridge that stores cups, containers and snacks in an ItemStorage. While power is on, it
 * cools the fills of stored cups and containers toward baseTemp each frame. Its running state
 * follows the electric switch through ElectricityChange, which also starts and stops the hum
 * sounds and sets the temperature restriction of stored containers. SetItemData makes the
 * subscriptions to the switch and to storage updates, and OnDisable removes them. Before the
 * fridge is picked up or destroyed, its contents go to the warehouse or to the ground.
 */
using System.Collections.Generic;
using BaristaSimulator.Save;
using TMPro;
using UnityEngine;

public class Refrigerator : InteractableItem
{
    public ItemStorage itemStorage;
    
    public AudioClip machineStartAudio;
    public AudioClip machineLoopAudio;
    public AudioClip machineEndAudio;
    public bool isConstantLoopSound;
    public AudioSource audioSource;

    private bool _machineStatus;
    /// <summary>
    /// Handle of the running loop coroutine, kept so StopMachineSound can stop it.
    /// </summary>
    private Coroutine _loopRoutine;

   
    public bool isRunning
    {
        get
        {
            return _machineStatus;
        }
        set
        {
            // Sounds change only on a real transition.
            if (value != _machineStatus)
            {
                if (value == false)
                {
                    StopMachineSound();
                }
                else
                {
                    StartMachineSound();
                }
            }
            _machineStatus = value;
        }
    }
    
    
    #region Machine Audio
    
    /// <summary>
    /// Target temperature that Update passes to CoolFill.
    /// </summary>
    public float baseTemp = 5f;
    
    
    
    public float startSoundVol = 0.75f;
    public float loopSoundVol  = 0.75f;
    public float endSoundVol   = 0.75f;
    
    public void StartMachineSound()
    {
        if (audioSource != null)
        {
            // The start and the loop are scheduled independently, each 0.1–0.2 s out, so their
            // order can vary.
            Invoke("MachineStartAudioPlay", UnityEngine.Random.Range(0.1f,0.2f));
            Invoke("MachineLoopAudioPlay", UnityEngine.Random.Range(0.1f,0.2f));
        }
    }

    public void MachineStartAudioPlay()
    {
        audioSource.PlayOneShot(machineStartAudio,startSoundVol);
    }
    
    public List<InteractableItem> GetFridgeContent()
    {
        return itemStorage.GetStoredItems();
    }

    public void MachineLoopAudioPlay()
    {
        if (isConstantLoopSound == true)
        {
            _loopRoutine = StartCoroutine(MachineLoopAudioPlayNum());
        }
        else
        {
            audioSource.PlayOneShot(machineLoopAudio,loopSoundVol);
        }
    }

    /// <summary>
    /// Repeats until StopMachineSound stops it, and it stops a different
    /// AudioSource than the one it plays on.
    /// </summary>
    public System.Collections.IEnumerator MachineLoopAudioPlayNum()
    {
        GetComponent<AudioSource>().Stop();

        audioSource.PlayOneShot(machineLoopAudio,loopSoundVol);

        yield return new WaitForSeconds(machineLoopAudio.length);

        // Each pass restarts itself and overwrites _loopRoutine, so the handle always points at
        // the newest pass.
        _loopRoutine = StartCoroutine(MachineLoopAudioPlayNum());
    }


    public void MachineEndAudioPlay()
    {
        audioSource.PlayOneShot(machineEndAudio,endSoundVol);
    }

    public void StopMachineSound()
    {
        if (audioSource != null)
        {
            // Cancels a loop start that has not fired yet, then the running loop, so no loop
            // survives the stop.
            CancelInvoke("MachineLoopAudioPlay");
            if (_loopRoutine != null)
            {
                StopCoroutine(_loopRoutine);
                _loopRoutine = null;
            }
            audioSource.Stop();
            Invoke("MachineEndAudioPlay", UnityEngine.Random.Range(0.1f,0.2f));
        }
    }

    #endregion
    
    
    
    /// <summary>
    /// Skipped only when a switch exists and is off; a fridge with no switch always cools.
    /// </summary>
    void Update()
    {
        if (electricSwitch && !electricSwitch.isElectricEnable)
        {
            return;
        }
        
        foreach (var itm in itemStorage.GetStoredItems())
        {
            if (itm._type == interactableType.cup || itm._type == interactableType.container)
            {
                Container c = itm.GetComponent<Container>();
                // Set every frame, so stored containers stay restricted while the fridge is
                // powered.
                c.SetTempChangeRestriction(true);
                foreach (var fill in c.fillList)
                {
                    // The rate is deltaTime times 0.25. At 0.02 s per frame each fill gets 0.005
                    // per frame, which is 0.25 per second, passed to CoolFill together with
                    // baseTemp.
                    fill.CoolFill(Time.deltaTime * 0.1f * 2.5f, baseTemp);
                }
            }
        }
    }

    /// <summary>
    /// Holding a container, cup or snack stores it. Holding anything else, or nothing, opens the
    /// storage UI listing the warehouse stock of the items this storage accepts.
    /// </summary>
    public override void interactObject()
    {
        InteractableItem pickedItem = MainSystemController.MainController.pickupManager.pickedItem;

        if (pickedItem &&
            (pickedItem._type == interactableType.container ||
             pickedItem._type == interactableType.cup ||
             pickedItem._type == interactableType.Snack))
        {
            if (itemStorage.HasEmptySlot())
            {
                // If AddToSlot fails despite a free slot, nothing happens and the item stays in
                // hand.
                if (itemStorage.AddToSlot(pickedItem))
                {
                    MainSystemController.MainController.pickupManager.ResetPickItem();
                    MainSystemController.MainController.cafeController.UpdateFridgeContent();
                }
            }
            else
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "ContainerFull", 1f, false, true);
            }
        }
        else
        {
            MainSystemController.MainController._gameUIController.itemStorageUIController.OpenStorageUI(itemStorage,
                MainSystemController.MainController.warehouseController.GetItemsOnStock(itemStorage.GetStorableItemList()));
        }
    }
    
    /// <summary>
    /// Left empty, so enabling adds no subscriptions; SetItemData makes them.
    /// </summary>
    public override void OnEnable()
    {
    }

    /// <summary>
    /// Needs electricSwitch set. Removes the two handlers added in SetItemData.
    /// </summary>
    public override void OnDisable()
    {
        electricSwitch.switchChangeAction -= ElectricityChange;
        itemStorage.StorageUpdated -= MainSystemController.MainController.cafeController.UpdateFridgeContent;
    }

    /// <summary>
    /// Both overloads add the same two handlers and refresh the fridge content at once. One takes
    /// an item id and prefab name, the other takes MachineData.
    /// </summary>
    public override void SetItemData(int itemID, string prefabName)
    {
        base.SetItemData(itemID, prefabName);
        electricSwitch.switchChangeAction += ElectricityChange;

        MainSystemController.MainController.cafeController.UpdateFridgeContent();
        itemStorage.StorageUpdated += MainSystemController.MainController.cafeController.UpdateFridgeContent;
    }

    public override void SetItemData(MachineData machineData, SpawnManager spawnManager)
    {
        base.SetItemData(machineData, spawnManager);
        electricSwitch.switchChangeAction += ElectricityChange;

        MainSystemController.MainController.cafeController.UpdateFridgeContent();
        itemStorage.StorageUpdated += MainSystemController.MainController.cafeController.UpdateFridgeContent;
    }

    /// <summary>
    /// Power on restricts the stored containers' temperature change and power off lifts it; with
    /// power off, Update stops cooling too.
    /// </summary>
    public void ElectricityChange(bool status)
    {
        isRunning = status;
        foreach (var itm in itemStorage.GetStoredItems())
        {
            if (itm._type == interactableType.cup || itm._type == interactableType.container)
            {
                itm.GetComponent<Container>().SetTempChangeRestriction(status);
            }
        }
    }

    /// <summary>
    /// Before the fridge is moved, decorations go back to the warehouse while it has space and
    /// everything else drops to the ground, so no item stays in slots that are then reset.
    /// </summary>
    public override void pickUpItem()
    {
        base.pickUpItem();
        var w = MainSystemController.MainController.warehouseController;
        foreach (var filledItems in itemStorage.GetStoredItems())
        {
            if (filledItems.correspodingItem && filledItems.correspodingItem._shopItemData)
            {
                if (filledItems.correspodingItem._shopItemData.shopItemType == ShopItemType.Decoration && w.HasSpace(filledItems.correspodingItem.warehouseVolume))
                {
                    w.AddItem(new WarehouseItem(filledItems.correspodingItem,1));
                    filledItems.destroyRoomObject();
                }
                else
                {
                    filledItems.GroundItem();
                }
            }
            else
            {
                filledItems.GroundItem();
            }
        }
        itemStorage.ResetSlots();
    }

    /// <summary>
    /// Empties storage by the same rules as pickUpItem before the base destroy runs.
    /// </summary>
    public override void destroyRoomObject()
    {
        var w = MainSystemController.MainController.warehouseController;
        foreach (var filledItems in itemStorage.GetStoredItems())
        {
            if (filledItems.correspodingItem && filledItems.correspodingItem._shopItemData)
            {
                if (filledItems.correspodingItem._shopItemData.shopItemType == ShopItemType.Decoration && w.HasSpace(filledItems.correspodingItem.warehouseVolume))
                {
                    w.AddItem(new WarehouseItem(filledItems.correspodingItem,1));
                    filledItems.destroyRoomObject();
                }
                else
                {
                    filledItems.GroundItem();
                }
            }
            else
            {
                filledItems.GroundItem();
            }
        }
        itemStorage.ResetSlots();
        base.destroyRoomObject();
    }
}
