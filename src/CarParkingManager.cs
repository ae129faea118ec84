/*
 * Spawns parked-car customers into a fixed set of parking slots and frees those slots when cars
 * leave. A spawn request claims the first allowed slot, instantiates a random car prefab at the
 * spawn point, registers and tags it as a parking car, then drives it to the slot and triggers its
 * next behaviour on arrival. Clearing removes the car from the list, releases its slot, hides its
 * order canvas and can schedule destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarParkingManager : MonoBehaviour
{
    public static CarParkingManager instance;

    public GameObject[] carParkingPrefab;

    [Header("Target Positions")]
    public TargetPositions[] targetPositions;

    public Transform spawnPos;
    public Transform exitPos;


    [Header("Customers")]
    public List<Customer> carParkings = new List<Customer>();

    private CafeController cafeController;

    private bool spawnInCD = false;
    public bool spawnActive = true;
    private float minSpawnInterval = 60;

    private bool testTimeScale = true;
    private void Awake()
    {
        instance = this;
    }

    public void Initialize(CafeController cafecontroller)
    {
        cafeController = cafecontroller;
    }
    private void Start()
    {
        // Start runs after Awake, so if Initialize was called earlier, this replaces that value
        // with the main controller's cafe.
        cafeController = MainSystemController.MainController.cafeController;
    }

    void Update()
    {
        bool timescale = Application.isEditor;
    }

    public void SpawnCarParkingCustomer()
    {
        StartCoroutine(SpawnCarParking(1));

    }

    public void ClearParkingCarData(Customer c, int targetPosId, int destroyTimer = -1)
    {
        carParkings.Remove(c);
        // A slot index of -1 means the car holds no slot, so there is nothing to release.
        if (targetPosId != -1)
        {
            targetPositions[targetPosId].isFull = false;

        }


        c.orderCanvas.gameObject.SetActive(false);
        // A timer of -1 keeps the object alive; any other value destroys it after that many
        // seconds.
        if (destroyTimer != -1)
        {
            DestroyCarParking(c, destroyTimer);
        }
    }

    public void ClearParkingCarDataInstant(Customer c, int targetPosId, int destroyTimer = -1)
    {
        carParkings.Remove(c);
        if (targetPosId != -1)
        {
            targetPositions[targetPosId].isFull = false;

        }

        c.orderCanvas.gameObject.SetActive(false);
        if (destroyTimer != -1)
        {
            DestroyCarParking(c, destroyTimer);
        }
    }

    /// <summary>
    /// The slot is marked full before returning, so a later call cannot claim it again. If slot 0
    /// is full and slot 1 is allowed, this returns (slot 1, 1). If no slot is allowed, it returns
    /// (null, -1).
    /// </summary>
    private (TargetPositions, int) FindEmptyTargetPositionSlot()
    {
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



    private void SetCarParking(GameObject pc)
    {
        pc.GetComponent<Customer>().isCarParking = true;
        pc.GetComponent<DamageHandler>()._charType = CharType.parkingCar;
    }

    private IEnumerator SpawnCarParking(float spawnInterval)
    {
        (TargetPositions, int) targetPos;
        targetPos = FindEmptyTargetPositionSlot();
        if (targetPos.Item1 != null)
        {
            // The integer overload excludes the upper bound, so any prefab index from 0 to
            // Length-1 can be chosen.
            int num = UnityEngine.Random.Range(0, carParkingPrefab.Length);
            GameObject pc = Instantiate(carParkingPrefab[num], spawnPos.position, Quaternion.identity);
            carParkings.Add(pc.GetComponent<Customer>());
            // Keeping the slot index on the car lets ClearParkingCarData free that slot later.
            pc.GetComponent<Customer>().customerManagerTargetPositionIndex = targetPos.Item2;
            SetCarParking(pc);
            pc.GetComponent<Customer>().MoveParkingCars(targetPos.Item1.transform.position, (_customer) => ParkingCarArrivedRoamingState(_customer));
            spawnInCD = true;
            // spawnInCD stays true for spawnInterval seconds after a spawn.
            // SpawnCarParkingCustomer passes 1.
            yield return new WaitForSeconds(spawnInterval);
            spawnInCD = false;
        }
        else
        {
            print("no car slot");
        }
    }

    private void ParkingCarArrivedRoamingState(Customer _parkingCar)
    {
        _parkingCar.MoveParkingCarTrigger();
    }


    public void DestroyCarParking(Customer c, float time)
    {
        Destroy(c.gameObject, time);
    }
}
