/*
 * Keeps the list of spawned dirt objects and turns its size into a 0–100 cleanness score shown in
 * the game UI. CreateDirt picks a prefab, spawns it and registers it, and DirtItem removal calls
 * back RemoveFromDirtList; both paths recompute the score. Initialize(bool) must run before
 * either, since recomputing pushes to the UI controller it sets. It also subscribes to the day
 * change that ages and removes old dirt, and OnDisable unsubscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CleaningController : MonoBehaviour
{
    public GameObject dirtItemParent;

    [SerializeField] private GameObject[] footprintDirtObjects;
    [SerializeField] private GameObject garbageStack;
    [SerializeField] private GameObject[] groundDirtObjects;
    [SerializeField] private GameObject[] cigarDirtObjects;
    [SerializeField] private GameObject garbageBagObject;

    public ManualDirtinessCreator tutorialGarbage;
    public GameUIController controller;

    /// <summary>
    /// Recomputed as 100 minus 2 per dirt item, clamped at 0: 10 items give 80, and 50 or more give
    /// 0.
    /// </summary>
    private float cleanness = 100f;
    private List<DirtItem> dirtItems = new List<DirtItem>();

    /// <summary>
    /// Only looks up the UI controller; the given list is not stored or read.
    /// </summary>
    public void Initialize(List<DirtItem> dirtItems)
    {
        controller = MainSystemController.MainController._gameUIController;
    }

    public void Initialize(bool fromSave)
    {
        // When loading, the score is rebuilt from whatever items are already listed instead of
        // being kept at its default.
        if (fromSave)
        {
            cleanness = 100f;
            cleanness -= dirtItems.Count * 2;
            if (cleanness < 0f)
            {
                cleanness = 0f;
            }
        }

        controller = MainSystemController.MainController._gameUIController;
        controller.SetCleanness((int)cleanness);
        MainSystemController.MainController.cafeController.TimeSystem.NewDayAction += OnDayChange;
    }

    /// <summary>
    /// Picks uniformly among listed items other than garbage bags; returns null if there are none.
    /// </summary>
    public DirtItem GetRandomDirtItem()
    {
        if (dirtItems.Count == 0)
        {
            return null;
        }

        List<DirtItem> candidates = new List<DirtItem>();
        foreach (DirtItem item in dirtItems)
        {
            if (item.dirtType != DirtType.garbageBag)
            {
                candidates.Add(item);
            }
        }

        if (candidates.Count == 0)
        {
            return null;
        }

        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    public void OnDayChange(int day)
    {
        foreach (DirtItem item in dirtItems)
        {
            item.dirtDayDecay++;
        }

        // Items age by one per day and are removed at age 2, that is, on their second day change.
        // The loop runs backwards because destroyRoomObject removes the item from this list
        // through RemoveFromDirtList.
        for (int i = dirtItems.Count - 1; i >= 0; i--)
        {
            if (dirtItems[i].dirtDayDecay >= 2)
            {
                dirtItems[i].destroyRoomObject();
            }
        }
    }

    public float GetCleannessLevel()
    {
        return cleanness;
    }

    public List<DirtItem> GetDirtItems()
    {
        return dirtItems;
    }

    private void AddToDirtList(DirtItem dirtItem)
    {
        dirtItems.Add(dirtItem);
    }

    public void RemoveFromDirtList(DirtItem dirtItem)
    {
        if (dirtItems.Contains(dirtItem))
        {
            dirtItems.Remove(dirtItem);
        }
        RecalculateCleanness();
    }

    public void CreateDirt(Vector3 pos, Quaternion rotation, DirtType dirtType, bool isManualCreated = false)
    {
        GameObject prefab = null;

        // Broom dirt is a random footprint or the garbage stack with equal odds; the integer upper
        // bound of Random.Range is exclusive.
        if (dirtType == DirtType.broom)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                prefab = footprintDirtObjects[UnityEngine.Random.Range(0, footprintDirtObjects.Length)];
            }
            else
            {
                prefab = garbageStack;
            }
        }
        else if (dirtType == DirtType.cigar)
        {
            prefab = cigarDirtObjects[UnityEngine.Random.Range(0, cigarDirtObjects.Length)];
        }
        else if (dirtType == DirtType.garbageBag)
        {
            prefab = garbageBagObject;
        }
        else if (dirtType == DirtType.garbage)
        {
            // One in three garbage spawns becomes cigar dirt, and the type is rewritten so the
            // cigar scale and physics below apply.
            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                prefab = cigarDirtObjects[UnityEngine.Random.Range(0, cigarDirtObjects.Length)];
                dirtType = DirtType.cigar;
            }
            else
            {
                prefab = groundDirtObjects[UnityEngine.Random.Range(0, groundDirtObjects.Length)];
            }
        }

        // Types with no branch above leave prefab null and spawn nothing.
        if (prefab == null)
        {
            Debug.LogError("Can't find a spawn object");
            return;
        }

        Vector3 offset = Vector3.zero;
        // Manually placed dirt is lifted 0.1 units and given a random yaw.
        if (isManualCreated)
        {
            offset += new Vector3(0f, 0.1f, 0f);
        }

        GameObject dirt = Instantiate(prefab, pos + offset, rotation, dirtItemParent.transform);

        if (isManualCreated)
        {
            dirt.transform.localRotation = Quaternion.Euler(new Vector3(0f, UnityEngine.Random.Range(0f, 360f), 0f));
        }

        if (dirtType == DirtType.cigar)
        {
            dirt.transform.localScale *= 4.25f;
        }

        if (dirtType == DirtType.pickup || dirtType == DirtType.cigar || dirtType == DirtType.garbageBag)
        {
            Rigidbody body = dirt.GetComponent<Rigidbody>();
            if (body != null)
            {
                // Pushes along this controller's own forward and right axes with a random strength
                // from 0 to 100.
                body.AddForce(transform.forward * UnityEngine.Random.Range(0f, 100f));
                body.AddTorque(transform.right * UnityEngine.Random.Range(0f, 100f));
            }
        }

        AddToDirtList(dirt.GetComponent<DirtItem>());
        RecalculateCleanness();
    }

    private void RecalculateCleanness()
    {
        cleanness = 100f;
        cleanness -= dirtItems.Count * 2;

        // Only an empty list scores above 98, since one item already gives exactly 98.
        if (cleanness > 98f)
        {
            CustomEventSystem.TriggerCustomEvent("cleanness_fulled");
        }

        if (cleanness < 0f)
        {
            cleanness = 0f;
        }

        controller.SetCleanness((int)cleanness);
    }

    private void OnDisable()
    {
        MainSystemController.MainController.cafeController.TimeSystem.NewDayAction -= OnDayChange;
    }
}
