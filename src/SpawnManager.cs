/*
 * Keeps a registry of scene interactables and spawns new ones by prefab name. The registry has
 * four lists: machine-like objects, other spawned items, storage shelves and scene-placed items.
 * New objects come from spawnObjectInteractable, which gives them an ID and prefab name unless
 * they are being restored from a save. Spawning does not add anything to the lists; AddToList and
 * RemoveFromList maintain them. On load, saved items and machines are spawned first so that
 * SetShelfData can find their IDs through GetItemByID and put stored items back into trays and
 * shelves. The query methods merge these lists into a temporary list on each call and filter it by
 * ID, type, container contents or inventory item.
 */
using System;
using System.Collections.Generic;
using BaristaSimulator.Save;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class SpawnManager : MonoBehaviour
{
    /// <summary>
    /// Objects placed in the scene. Initialize prunes this list, and GetItemByID and the type
    /// searches read it, but GetAvailableItemID does not scan it.
    /// </summary>
    public List<InteractableItem> preSpawnedItems = new List<InteractableItem>();
    /// <summary>
    /// Scanned both when a new ID is chosen and by the lookups; RemoveFromList never removes
    /// entries from it.
    /// </summary>
    public List<InteractableItem> storageShelf = new List<InteractableItem>();

    public MainSystemController _mainController;
    /// <summary>
    /// Holds every registered object whose type is not one of the machine-like types listed in
    /// AddToList.
    /// </summary>
    [SerializeField] private List<InteractableItem> _spawnedItems = new List<InteractableItem>();
    /// <summary>
    /// Holds grinders, coffee machines, item shelves, hand machines, fridges and ice makers, as
    /// routed by AddToList.
    /// </summary>
    private List<InteractableItem> _spawnedMachines = new List<InteractableItem>();
    /// <summary>
    /// Prefab catalog matched by GameObject name; if two prefabs share a name, the last one in the
    /// array is used.
    /// </summary>
    public GameObject[] spawnableObjects;
    private PhotonView _view;

    /// <summary>
    /// Walks the list backwards so the Remove call inside the loop cannot shift entries that are
    /// still unvisited. The listed fixture types (tray, bell, cup holder, sign, fuse box, recipe
    /// book, PCs, warehouse objects, bed) are left alone. Every other placed object is either given
    /// a fresh ID or destroyed.
    /// </summary>
    public void Initialize(bool isNewGame)
    {
        for(int i = preSpawnedItems.Count -1; i >= 0; i--)
        {
            if(preSpawnedItems[i]._type != interactableType.ServiceTray
               && preSpawnedItems[i]._type != interactableType.ServiceBell
               && preSpawnedItems[i]._type != interactableType.CupHolder
               && preSpawnedItems[i]._type != interactableType.openClosedSign 
               && preSpawnedItems[i]._type != interactableType.FuseBox
               && preSpawnedItems[i]._type != interactableType.RecipeBook
               && preSpawnedItems[i]._type != interactableType.CafePC
               && preSpawnedItems[i]._type != interactableType.warehousePackage
               && preSpawnedItems[i]._type != interactableType.WarehouseShelf
               && preSpawnedItems[i]._type != interactableType.Bed
               && preSpawnedItems[i]._type != interactableType.BaristaPC)
            {
                if (isNewGame)
                {
                    // In a new game the object receives the next free ID and its prefab name. For
                    // example, if the highest ID in the scanned lists is 7, it gets 8.
                    preSpawnedItems[i].SetItemData(GetAvailableItemID(), preSpawnedItems[i].correspodingItem.itemPrefab.name);
                    preSpawnedItems.Remove(preSpawnedItems[i]);
                }
                else
                {
                    // In a loaded game the scene-placed copy is destroyed, and the object stays in
                    // preSpawnedItems.
                    preSpawnedItems[i].destroyRoomObject();
                }
            }
        }
    }
    /// <summary>
    /// Only direct entries of _spawnedItems with the container type are checked, and only the first
    /// fill entry of each is compared by identifierName. A minFill of 0 accepts any amount, while a
    /// positive minFill needs a strictly greater amount: with minFill 0.5, a fill of 0.5 is skipped
    /// and 0.6 is kept. A negative minFill satisfies neither branch, so nothing is returned.
    /// </summary>
    public List<Container> FindItemContainer(InventoryItem fillItem, float minFill = 0)
    {
        List<Container> containers = new List<Container>();
        foreach (var item in _spawnedItems)
        {
            if (item._type == interactableType.container)
            {
                if (item.GetComponent<Container>().fillList.Count > 0 && item.GetComponent<Container>().fillList[0].GetFillInventoryItem().identifierName == fillItem.identifierName)
                {
                    if ((minFill > 0 && item.GetComponent<Container>().fillList[0].GetFillAmount() > minFill) || minFill == 0)
                    {
                        containers.Add(item.GetComponent<Container>());
                    }
                }
            }
        }

        return containers;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made by the caller alter the registry.
    /// </summary>
    public List<InteractableItem> GetItemList()
    {
        return _spawnedItems;
    }

    /// <summary>
    /// Takes a fresh ID from GetAvailableItemID and spawns the catalog prefab whose name is
    /// objName.
    /// </summary>
    public GameObject spawnObject(string objName, string ownerName, Vector3 position, Quaternion rotation, int parentID = -1, float duration = 0)
    {
        int itemID = GetAvailableItemID();
        return spawnObjectInteractable(itemID, objName, position, rotation);
    }
    
    /// <summary>
    /// The object is matched to the catalog by its name. A scene instance that Unity renamed with a
    /// "(Clone)" suffix will not match a catalog prefab.
    /// </summary>
    public GameObject spawnObject(GameObject obj, Vector3 position, Quaternion rotation, int parentID = -1, float duration = 0, bool isKinematic = false)
    {
        int itemID = GetAvailableItemID();
        return spawnObjectInteractable(itemID, obj.name, position, rotation);
    }

    /// <summary>
    /// A linear search over the catalog picks the prefab; if no name matches, an error is logged
    /// and null is returned. When initializeFromSave is true the ID is not applied here, because
    /// the save loaders call the SetItemData overload that takes saved data. The prefab must carry
    /// an InteractableItem component.
    /// </summary>
    public GameObject spawnObjectInteractable(int itemID, string objName, Vector3 position, Quaternion rotation, bool initializeFromSave = false)
    {
        GameObject obj = null;
        foreach (var item in spawnableObjects)
        {
            if (item.name == objName)
            {
                obj = item;
            }
        }

        if (obj == null)
        {
            Debug.LogError("Item has not beed addet to spawn item list");
            return null;
        }

        GameObject newObj = Instantiate(obj, position, rotation);
        if (!initializeFromSave)
        {
            newObj.GetComponent<InteractableItem>().SetItemData(itemID, objName);
        }

        return newObj;
    }

    public GameObject SpawnSavedGameObject(SpawnItem spawnItem)
    {
        // Position and Rotation must be present in the saved record. The rotation's four
        // components are passed straight into the Quaternion constructor.
        var pos = spawnItem.Position.Value;
        var rot = spawnItem.Rotation.Value;
        var inst = spawnObjectInteractable(spawnItem.ItemId, spawnItem.PrefabName
            , new Vector3(pos.X, pos.Y, pos.Z)
            , new Quaternion(rot.X, rot.Y, rot.Z, rot.W), true);
        
        // If the saved prefab name is not in the catalog, inst is null and this line throws.
        var interactable = inst.GetComponent<InteractableItem>();
        interactable.SetItemData(spawnItem, this);
        return null;
    }
    
    /// <summary>
    /// Works like SpawnSavedGameObject, but fills the object from machine data instead of item
    /// data.
    /// </summary>
    public GameObject SpawnSavedMachine(MachineData machineData)
    {
        var pos = machineData.Position.Value;
        var rot = machineData.Rotation.Value;
        var inst = spawnObjectInteractable(machineData.ItemId, machineData.PrefabName
            , new Vector3(pos.X, pos.Y, pos.Z)
            , new Quaternion(rot.X, rot.Y, rot.Z, rot.W), true);
        
        var interactable = inst.GetComponent<InteractableItem>();
        interactable.SetItemData(machineData, this);
        return null;
    }

    /// <summary>
    /// Must run after every item it refers to has been spawned and registered, because each ID is
    /// resolved through GetItemByID and the result is dereferenced without a null check. An order
    /// tray receives its items one by one in saved order, skipping -1 entries. Any other object
    /// with ItemStorage receives a list that keeps the slot positions.
    /// </summary>
    public void SetShelfData(SpawnItem spawnData)
    {
        GameObject obj = GetItemByID(spawnData.ItemId);
        var intr = obj.GetComponent<InteractableItem>();
        
        if (intr._type == interactableType.ServiceTray)
        {
            if (spawnData.StorageData != null && obj.GetComponent<OrderTray>())
            {
                for(int i = 0; i < spawnData.StorageData.Value.SlottedItemIdsLength; i++)
                {
                    var itemID = spawnData.StorageData.Value.SlottedItemIds(i);
                    if (itemID == -1)
                        continue;
                    obj.GetComponent<OrderTray>().AddToTray(GetItemByID(itemID).GetComponent<InteractableItem>(), false);
                }
            }
        }
        else
        {
            if (intr.GetComponent<ItemStorage>())
            {
                if (spawnData.StorageData != null)
                {
                    List<InteractableItem> intrList = new List<InteractableItem>();
                    
                    for (int i = 0; i < spawnData.StorageData.Value.SlottedItemIdsLength; i++)
                    {
                        var itemID = spawnData.StorageData.Value.SlottedItemIds(i);
                        if (itemID != -1)
                        {
                            var gameObject = GetItemByID(itemID);
                            intrList.Add(gameObject.GetComponent<InteractableItem>());
                        }
                        else
                        {
                            // A null placeholder keeps each later item in its original slot index.
                            // Saved IDs [5, -1, 9] become [item 5, null, item 9].
                            intrList.Add(null);
                        }
                    }

                    obj.GetComponent<ItemStorage>().AddListToSlots(intrList);
                }
            }
        }
    }

    /// <summary>
    /// Items are matched by reference equality of correspodingItem. For item shelves and coffee
    /// machines the contents are searched as well, but the shelf or machine itself is added for
    /// each match. A shelf holding two matching items therefore appears twice, and an item in two
    /// lists appears once per list.
    /// </summary>
    public List<InteractableItem> GetSpawnedItemWithInventoryItem(InventoryItem item)
    {
        List<InteractableItem> items = new List<InteractableItem>();
        List<InteractableItem> lists = new List<InteractableItem>();
        lists.AddRange(_spawnedItems);
        lists.AddRange(_spawnedMachines);
        lists.AddRange(storageShelf);
        lists.AddRange(preSpawnedItems);
        foreach (var obj in lists)
        {
            if (obj.correspodingItem != null)
            {
                if (obj.GetComponent<InteractableItem>().correspodingItem == item)
                {
                    items.Add(obj.GetComponent<InteractableItem>());
                }
            }
            
            if (obj._type == interactableType.ItemShelf)
            {
                foreach (var item1 in obj.GetComponent<ItemStorage>().GetStoredItems())
                {
                    if (item1.correspodingItem != null)
                    {
                        if (item1.GetComponent<InteractableItem>().correspodingItem == item)
                        {
                            items.Add(obj.GetComponent<InteractableItem>());
                        }
                    }
                }
            }
            else if(obj._type == interactableType.CoffeeMachine)
            {
                // A coffee machine is searched through both its accessories and every slot of each
                // of its functions.
                foreach (var item1 in obj.GetComponent<BaseMachine>().machineAccessories)
                {
                    if (item1.GetComponent<InteractableItem>().correspodingItem != null)
                    {
                        if (item1.GetComponent<InteractableItem>().correspodingItem == item)
                        {
                            items.Add(obj.GetComponent<InteractableItem>());
                        }
                    }
                }

                foreach (var function in obj.GetComponent<BaseMachine>().machineFunctions)
                {
                    foreach (var slot in function.slots)
                    {
                        if (slot.GetComponent<InteractableItem>().correspodingItem != null)
                        {
                            if (slot.GetComponent<InteractableItem>().correspodingItem == item)
                            {
                                items.Add(obj.GetComponent<InteractableItem>());
                            }
                        }
                    }
                }
            }
        }

        return items;
    }

    /// <summary>
    /// Only _spawnedMachines is searched. An object is checked for both a BaseMachine and a
    /// BaseHandMachine, so one with both components of the matching type would be added twice.
    /// </summary>
    public List<InteractableItem> GetMachineByMachineType(MachineType type)
    {
        List<InteractableItem> items = new List<InteractableItem>();

        foreach (var obj in _spawnedMachines)
        {
            if (obj.GetComponent<BaseMachine>()  && obj.GetComponent<BaseMachine>().machineType == type)
            {
                items.Add(obj.GetComponent<InteractableItem>());
            }
            
            if (obj.GetComponent<BaseHandMachine>() && obj.GetComponent<BaseHandMachine>().machineType == type)
            {
                items.Add(obj.GetComponent<InteractableItem>());
            }
        }
        return items;
    }

    /// <summary>
    /// Because GetSpawnedItemWithType also looks inside shelves and coffee machines, the containers
    /// returned here can include ones stored on a shelf or sitting in a machine slot.
    /// </summary>
    public List<InteractableItem> GetContainerWithType(Container.ContainerType type)
    {
        List<InteractableItem> objects = GetSpawnedItemWithType(interactableType.container);

        List<InteractableItem> containers = new List<InteractableItem>();
        foreach (var obj in objects)
        {
            if (obj.GetComponent<Container>() && obj.GetComponent<Container>()._containerType == type)
            {
                containers.Add(obj);
            }
        }

        return containers;
    }

    /// <summary>
    /// Returns the objects of the requested type from all four lists. It also returns the stored
    /// items, accessories and function slots of that type, which differs from
    /// GetSpawnedItemWithInventoryItem, where the containing object is added instead.
    /// </summary>
    public List<InteractableItem> GetSpawnedItemWithType(interactableType type)
    {
        List<InteractableItem> items = new List<InteractableItem>();
        List<InteractableItem> lists = new List<InteractableItem>();
        lists.AddRange(_spawnedItems);
        lists.AddRange(_spawnedMachines);
        lists.AddRange(storageShelf);
        lists.AddRange(preSpawnedItems);
        foreach (var obj in lists)
        {
            if ( obj.GetComponent<InteractableItem>()._type == type)
            {
                items.Add(obj.GetComponent<InteractableItem>());
            }
            
            if (obj._type == interactableType.ItemShelf)
            {
                foreach (var item1 in obj.GetComponent<ItemStorage>().GetStoredItems())
                {
                    if (item1._type  == type)
                    {
                        items.Add(item1.GetComponent<InteractableItem>());
                    }
                }
            }
            else if(obj._type == interactableType.CoffeeMachine)
            {
                foreach (var item1 in obj.GetComponent<BaseMachine>().machineAccessories)
                {
                    if (item1.GetComponent<InteractableItem>()._type == type)
                    {
                        items.Add(item1.GetComponent<InteractableItem>());
                    }
                }

                foreach (var function in obj.GetComponent<BaseMachine>().machineFunctions)
                {
                    foreach (var slot in function.slots)
                    {
                        if (slot.GetComponent<InteractableItem>()._type == type)
                        {
                            items.Add(slot.GetComponent<InteractableItem>());
                        }
                    }
                }
            }
        }

        return items;
    }

    /// <summary>
    /// Returns one more than the largest ID in the spawned, machine and storage shelf lists. Empty
    /// lists give 1, and IDs 3, 7 and 5 give 8. An ID freed by removal is only reused when it was
    /// the largest.
    /// </summary>
    public int GetAvailableItemID()
    {
        int highestID = 0;

        for (int i = 0; i < _spawnedItems.Count; i++)
        {
            if (_spawnedItems[i].itemID >= highestID)
            {
                highestID = _spawnedItems[i].itemID;
                continue;
            }
        }
        
        for (int i = 0; i < _spawnedMachines.Count; i++)
        {
            if (_spawnedMachines[i].itemID >= highestID)
            {
                highestID = _spawnedMachines[i].itemID;
                continue;
            }
        }
        
        for (int i = 0; i < storageShelf.Count; i++)
        {
            if (storageShelf[i].itemID >= highestID)
            {
                highestID = storageShelf[i].itemID;
                continue;
            }
        }

        return highestID +1;
    }

    /// <summary>
    /// Returns the first match in the order spawned items, machines, shelves, scene-placed items,
    /// or null if none matches. Only top-level entries are searched, so an item stored inside a
    /// shelf is found only if it is also registered in one of the lists.
    /// </summary>
    public GameObject GetItemByID(int id)
    {
        List<InteractableItem> items = new List<InteractableItem>();
        items.AddRange(_spawnedItems);
        items.AddRange(_spawnedMachines);
        items.AddRange(storageShelf);
        items.AddRange(preSpawnedItems);
        foreach (var obj in items)
        {
            if (obj.itemID == id)
            {
                return obj.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// ItemShelf is routed into the machine list. The Contains checks make repeated calls for the
    /// same object harmless.
    /// </summary>
    public void AddToList(InteractableItem itm)
    {
        if(itm._type == interactableType.Grinder || itm._type == interactableType.CoffeeMachine || itm._type == interactableType.ItemShelf || itm._type == interactableType.HandMachine || itm._type == interactableType.MiniFridge || itm._type == interactableType.SaleFridge || itm._type == interactableType.IceMaker)
        {
            if (!_spawnedMachines.Contains(itm))
                _spawnedMachines.Add(itm);
        }
        else
        {
            if (!_spawnedItems.Contains(itm))
                _spawnedItems.Add(itm);
        }
    }

    /// <summary>
    /// Removes the object only from the first list that holds it. An entry in storageShelf is never
    /// removed.
    /// </summary>
    public void RemoveFromList(InteractableItem itm)
    {
        if (_spawnedMachines.Contains(itm))
        {
            _spawnedMachines.Remove(itm);
        }
        else if (_spawnedItems.Contains(itm))
        {
            _spawnedItems.Remove(itm);
        }
        else if (preSpawnedItems.Contains(itm))
        {
            preSpawnedItems.Remove(itm);
        }
    }

    /// <summary>
    /// Like GetItemList, this returns the live list.
    /// </summary>
    public List<InteractableItem> GetSpawnedItemList()
    {
        return _spawnedItems;
    }
    public List<InteractableItem> GetSpawnedMachineList()
    {
        return _spawnedMachines;
    }
    public List<InteractableItem> GetStorageShelfList()
    {
        return storageShelf;
    }
}
