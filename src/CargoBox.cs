/*
 * Opening the box spawns one SpawnPrefab copy at its position for each GameObject-type entry. Each
 * copy gets that entry's inventory item and building data, and then destroyRoomObject is called.
 * Entries of other types spawn nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class CargoBox : InteractableItem
{
    public List<CargoItem> itemContents;
    public GameObject SpawnPrefab;

    public override void interactObject()
    {
        SpawnItems();
        destroyRoomObject();
    }

    void SpawnItems()
    {
        for (int i = 0; i < itemContents.Count; i++)
        {
            if (itemContents[i].type == CargoType.GameObject)
            {
                GameObject gO = Instantiate(SpawnPrefab, this.transform.position, Quaternion.identity);

                gO.GetComponent<CargoObject>().correspodingItem = itemContents[i].InventoryItem;
                gO.GetComponent<CargoObject>().ghostData = itemContents[i].InventoryItem.buildigData;
            }
        }
    }
}
