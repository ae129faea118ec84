/*
 * Spawns and tracks visitors who do not order, through a singleton set in Awake. Update rolls a
 * spawn chance while the cafe is open in working hours, spawning is on and the popularity level is
 * at least 2. A spawn reserves a free target position, instantiates a random prefab, flags it as a
 * non-customer and walks it there. ClearNonCustomerData moves a visitor from nonCustomers to
 * leavingNonCustomers and frees its chair and slot, and Update later drops destroyed entries from
 * the leaving list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NonCustomerManager : MonoBehaviour
{
    public static NonCustomerManager instance;
    public GameObject[] nonCustomerPrefab;

    public bool spawnActive = true;

    /// <summary>
    /// Seconds of cooldown after each spawn, passed to SpawnNonCustomer.
    /// </summary>
    private float minSpawnInterval = 150f;
    public int maxNonCustomerCapacity = 1;

    [Header("Target Positions")]
    public TargetPositions[] targetPositions;
    public Transform spawnPos;
    public Transform exitPos;

    private CafeController cafeController;
    bool spawnInCD = false;

    [Header("Customers")]
    public List<Customer> nonCustomers = new List<Customer>();
    public List<Customer> leavingNonCustomers = new List<Customer>();

    public float customerSmokerRate;

    public int customerNumber_FirstFloor;
    public int customerNumber_SecondFloor;
    public int customerNumber_Roof;

    [Header("Possible Interactions")]
    public List<TargetPositions> chairs = new List<TargetPositions>();
    public List<Table> tables = new List<Table>();

    private void Awake()
    {
        instance = this;
        // Overrides any Inspector value when the object wakes.
        customerSmokerRate =25f;
    }


    public void Initialize(CafeController cafecontroller)
    {
        cafeController = cafecontroller;
    }

    private void Start()
    {
        // Replaces whatever Initialize stored with the main controller's cafe controller.
        cafeController = MainSystemController.MainController.cafeController;
    }

    /// <summary>
    /// Keeps the table and chair lists in step as interactable items are added or removed; other
    /// types are ignored.
    /// </summary>
    public void UpdatePossibleInteractions(InteractableItem _interactableItem, bool isAdding)
    {
        if(_interactableItem._type == interactableType.table)
        {
            if (isAdding)
                tables.Add(_interactableItem.GetComponent<Table>());
            else
                tables.Remove(_interactableItem.GetComponent<Table>());
        }
        else if(_interactableItem._type == interactableType.chair)
        {
            if (isAdding)
                chairs.Add(_interactableItem.GetComponent<TargetPositions>());
            else
                chairs.Remove(_interactableItem.GetComponent<TargetPositions>());
        }
    }

    private void Update()
    {
        // Recomputed every frame so it tracks customer capacity; for example, 5 customers allow 10
        // visitors.
        maxNonCustomerCapacity = MainSystemController.MainController.customerManager.maxCustomerCapacity*2;
        var isCafeActive = MainSystemController.MainController.cafeController.isInCafeWorkingHours();
        if (MainSystemController.MainController.cafeController.cafeAvailability && spawnActive && !spawnInCD && nonCustomers.Count < maxNonCustomerCapacity
            && CustomerManager.instance.spawnActive && MainSystemController.MainController.cafeController.popularityController.PopularityLevel >= 2 && isCafeActive.Item1)
        {
           
            // Each eligible check has a one-in-ten chance to spawn. The spawn coroutine sets
            // spawnInCD before its first yield, which blocks the following frames. Otherwise
            // spawning pauses for 60 to 90 seconds until SpawnHolder turns it back on.
            if (UnityEngine.Random.Range(0, 10) == 0)
            {
                StartCoroutine(SpawnNonCustomer(minSpawnInterval));
            }
            else
            {
                spawnActive = false;
                Invoke("SpawnHolder", UnityEngine.Random.Range(60f, 90f));
            }
        }

        // Unity's null check is true for destroyed objects, so this backward pass drops visitors
        // that are already gone.
        for (int i = leavingNonCustomers.Count - 1; i > -1; i--)
        {
            if (leavingNonCustomers[i] == null)
            {
                leavingNonCustomers.RemoveAt(i);
            }
        }

    }

    public void SpawnHolder()
    {
        spawnActive = true;

    }

    /// <summary>
    /// A targetPosId of -1 means there is no reserved slot; a destroyTimer of -1 leaves the object
    /// alive for the caller to remove.
    /// </summary>
    public void ClearNonCustomerData(Customer c, int targetPosId, int destroyTimer = -1)
    {
        if (c != null && c.currentChair != null && c.currentChair.isFull == true)
        {
            c.currentChair.isFull = false;
            c.currentChair = null;
        }

        nonCustomers.Remove(c);
        leavingNonCustomers.Add(c);

        if (targetPosId != -1)
        {
            targetPositions[targetPosId].isFull = false;
        }
          
        c.orderCanvas.gameObject.SetActive(false);

        if (destroyTimer != -1)
        {
            DestroyNonCustomer(c, destroyTimer);
        }
    }

    /// <summary>
    /// Returns the list index, -1 when the visitor is not listed, and 0 for a null visitor.
    /// </summary>
    public int FindNonCustomerIndex(Customer c)
    {
        if(c != null)
        {
            return nonCustomers.IndexOf(c);
        }
        else
        {
            return 0;
        }
    }

    public void DirtTable(int tableIndex, int dirtAmount)
    {
        if(tables[tableIndex] != null)
        {
            tables[tableIndex].IncreaseDirt(dirtAmount);
        }
        
    }

    (TargetPositions, int) FindEmptyTargetPositionSlot()
    {
        // Claims the first allowed target position by setting isFull before returning it, so a
        // later spawn cannot pick the same slot; returns (null, -1) when none is allowed.
        for (int i = 0; i < targetPositions.Length; i++)
        {
            if (targetPositions[i].isThisPlaceAllowed())
            {
                targetPositions[i].isFull = true;
                return (targetPositions[i], i);
            }
        }
        return (null, -1);
    }

    private void SetNonCustomer(GameObject nc)
    {
        nc.GetComponent<Customer>().isNonCustomer = true;
        nc.GetComponent<DamageHandler>()._charType = CharType.nonCustomer;
    }

    IEnumerator SpawnNonCustomer(float spawnInterval)
    {
        // With a free slot, the visitor walks there and triggers its next behaviour on arrival;
        // without one it is sent to Vector3.zero with no callback and no slot index. Both branches
        // hold spawnInCD for spawnInterval seconds.
        var freeSpace = FindEmptyTargetPositionSlot();
        if (freeSpace.Item1 != null)
        {
            int randNPC = UnityEngine.Random.Range(0, nonCustomerPrefab.Length);

            var obj = Instantiate(nonCustomerPrefab[randNPC], spawnPos.position, Quaternion.identity);
            nonCustomers.Add(obj.GetComponent<Customer>());
            obj.GetComponent<Customer>().customerManagerTargetPositionIndex = freeSpace.Item2;

            SetNonCustomer(obj);
            obj.GetComponent<Customer>().MoveNonCustomer(freeSpace.Item1.transform.position, NonCustomerArrivedRoamingState);

            spawnInCD = true;
            yield return new WaitForSeconds(spawnInterval);

            spawnInCD = false;
        }
        else
        {
            int randNPC = UnityEngine.Random.Range(0, nonCustomerPrefab.Length);
            var obj = Instantiate(nonCustomerPrefab[randNPC], spawnPos.position, Quaternion.identity);
            nonCustomers.Add(obj.GetComponent<Customer>());

            SetNonCustomer(obj);
            obj.GetComponent<Customer>().MoveNonCustomer(Vector3.zero, null);

            spawnInCD = true;
            yield return new WaitForSeconds(spawnInterval);

            spawnInCD = false;
        }
    }

    void NonCustomerArrivedRoamingState(Customer _nonCustomer)
    {
        _nonCustomer.MoveNonCustomerTrigger();
    }

    public void DestroyNonCustomer(Customer c, float time)
    {
        // Removing the visitor from nonCustomers frees capacity at once; the object itself goes
        // after time seconds.
        nonCustomers.Remove(c);
        Destroy(c.gameObject, time);
    }
}
