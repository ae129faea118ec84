/*
 * Calls SpawnItem on Start, after a three-second delay when isInitial is set and at once
 * otherwise.
 */
using UnityEngine;

public class ManuaItemSpawner : MonoBehaviour
{
    public InventoryItem item;
    public bool isInitial;
     void Start()
    {
        if (isInitial)
        {
            Invoke("SpawnItem", 3);
        }
        else
        {
            SpawnItem();
        }
    }

    public void SpawnItem()
    {

    }

      void Update()
    {
        
    }
}
