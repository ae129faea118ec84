/*
 * Keeps spawned pickups identical across Photon clients at numbered spawn points. The master
 * client sends a comma-separated list of point indices through the Initialize RPC, to everyone at
 * start and to each newcomer with only the points still active. Every client numbers its points by
 * list position and spawns at the listed ones, so spawnPoints must be in the same order on all
 * clients. A point passes destroy or status requests to the controller, which rebroadcasts them to
 * all clients by index.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using Photon.Realtime;
using UnityEngine.Rendering;


public class SpawnPoint : MonoBehaviour
{

    public int ID;
    [HideInInspector]
    public SpawnSystemController controller;
    public spawnItem[] item;

    public float spawnTime;
    private bool isActive;
    private GameObject activeItem;
    
    public void Init(SpawnSystemController _controller, int _ID)
    {
        ID = _ID;
        controller = _controller;
        isActive = true;
    }

    public void Spawn()
    {
        activeItem = GetRandomItem();
        var newItem = Instantiate(activeItem, transform.position, transform.rotation, transform);
        // activeItem first holds the chosen prefab, then the spawned instance, which
        // DestroySpawnItem and ChangeStatus use.
        activeItem = newItem;
    }

    public void DestroySpawnItem()
    {
        // The flag makes repeat calls do nothing, so a destroy RPC arriving twice destroys once.
        if (isActive)
        {
            activeItem.GetComponent<InteractableItem>().destroyRoomObject();
            activeItem = null;
            isActive = false;
        }
    }
    
    public void ChangeStatus(bool status)
    {
        activeItem.GetComponent<InteractableItem>().canInteractableInServer = status;
    }
    
    public void TriggerDestroy(InteractableItem itm)
    {
        controller.TriggerDestroy(ID);
    }
    
    public void TriggerStatusChance(bool status)
    {
        controller.TriggerStatusChange(ID, status);
    }

    public bool IsActive()
    {
        return isActive;
    }

    /// <summary>
    /// Always takes the first entry, so item must hold at least one element.
    /// </summary>
    GameObject GetRandomItem()
    {
        return item[0].Item;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 1);
    }
}

/// <summary>
/// // Every client handle destroyment system because of spawnPoint
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class SpawnSystemController : MonoBehaviourPunCallbacks
{
    public List<SpawnPoint> spawnPoints = new List<SpawnPoint>();
    
    public GameObject spawnPointPrefab;
    
    private PhotonView view;
    public void Start()
    {
        view = GetComponent<PhotonView>();
        if (PhotonNetwork.IsMasterClient)
        {
            // Start lists every index, for example 0,1,2 for three points, so all points spawn on
            // all clients including the master.
            string data = "";
            for (int i = 0; i < spawnPoints.Count; i++)
            {
                if (i != 0)
                {
                    data += ",";
                }
                data += i.ToString();
            }
            view.RPC("Initialize", RpcTarget.All, data);
        }
    }

    [PunRPC]
    public void Initialize(string spawnData)
    {
        // Points are numbered before spawning so each spawned point already knows its ID and
        // controller.
        int[] data = DeserializeDataString(spawnData);
        for (int i = 0; i < spawnPoints.Count; i++)
        {
            spawnPoints[i].Init(this, i);
        }

        for (int i = 0; i < data.Length; i++)
        {
            if (!IsValidSpawnIndex(data[i]))
            {
                continue;
            }
            spawnPoints[data[i]].Spawn();
        }
    }

    [PunRPC]
    public void DestroySpawnItem(int ID)
    {
        // Ids out of range or pointing at a removed point are ignored instead of throwing.
        if (!IsValidSpawnIndex(ID))
        {
            return;
        }
        spawnPoints[ID].DestroySpawnItem();
    }

    [PunRPC]
    public void ChangeInteractionStatus(int ID, bool status)
    {
        if (!IsValidSpawnIndex(ID))
        {
            return;
        }
        spawnPoints[ID].ChangeStatus(status);
    }

    private bool IsValidSpawnIndex(int index)
    {
        return index >= 0 && index < spawnPoints.Count && spawnPoints[index] != null;
    }

    
    public void TriggerDestroy(int ID)
    {
        view.RPC("DestroySpawnItem", RpcTarget.All, ID);
    }

    public void TriggerStatusChange(int ID, bool status)
    {
        view.RPC("ChangeInteractionStatus", RpcTarget.All, ID, status);
    }

    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        if (PhotonNetwork.IsMasterClient)
        {
            // Sent only to the newcomer, listing points whose item was not destroyed.
            view.RPC(nameof(Initialize), newPlayer, GetDataString());
        }
    }


    string GetDataString()
    {
        string data = "";
        for (int i = 0; i < spawnPoints.Count; i++)
        {
            if (spawnPoints[i].IsActive())
            {
                // The comma is skipped only for index 0, so with point 0 inactive the string
                // starts with one, as in ,1,2; DeserializeDataString drops the empty entry and
                // yields 1 and 2.
                if (i != 0)
                {
                    data += ",";
                }
                data += i.ToString();
            }
        }

        return data;
    }

    int[] DeserializeDataString(string data)
    {
        // An empty string gives an empty array, so nothing spawns.
        return System.Array.ConvertAll(data.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), int.Parse);
    }


    public void clearNullFromList()
    {
        // Walks backwards so RemoveAt does not shift entries still to be checked.
        for (int i = spawnPoints.Count - 1; i> - 1; i--)
        {
            if (spawnPoints[i] == null)
            {
                spawnPoints.RemoveAt(i);
            }
        }
    }
    
    public void createSpawnPoint()
    {
        // The new point goes at the last point's position, or the origin for an empty list, as a
        // child of this controller.
        SpawnPoint spwn = 
            Instantiate(spawnPointPrefab, 
                (spawnPoints.Count > 0 ? spawnPoints[spawnPoints.Count - 1].transform.position : Vector3.zero), 
                Quaternion.identity, transform).GetComponent<SpawnPoint>();
        spawnPoints.Add(spwn);
        spwn.controller = this;
    }

    public void addToArray()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            SpawnPoint spwn = transform.GetChild(i).GetComponent<SpawnPoint>();
            if (!spawnPoints.Contains(spwn))
            {
                spawnPoints.Add(spwn);
            }
        }
    }
}

[System.Serializable]
public class spawnItem
{
    public GameObject Item;
    public int spawnRate;
}
