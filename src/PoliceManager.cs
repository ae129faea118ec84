/*
 * Spawns police and places them on target positions, and runs the police ambush. An ambush is
 * guarded by customerManager.policeAmbushed: it clears the customer queue, plays a siren, shows
 * translated toasts, spawns one police and starts a 30–60 second timer. When the timer finishes it
 * clears the flag, which allows the next ambush. Awake stores this component in the static
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CafeController;
using UnityEngine.InputSystem;
using DG.Tweening;

public class PoliceManager : MonoBehaviour {
    public static PoliceManager instance;

    public bool spawnActive = true;
    public float minSpawnInterval = 2f;    
    public int maxPoliceCapacity = 1;

    [Header("Polices")]
    public List<Police> polices = new List<Police>();
    public List<Police> leavingPolices = new List<Police>();

    public GameObject[] policePrefab;

    [Header("Target Positions")]
    public TargetPositions[] targetPositions;
    public Transform spawnPos;
    public Transform exitPos;

    CafeController cafeController = null;
    bool spawnInCD = false;
    bool timeToggle = false;
    
    void Awake() {
        instance = this;
    }
    public void Initialize(CafeController cafecontroller) {
        cafeController = cafecontroller;
    }
    void Start() {
        cafeController = MainSystemController.MainController.cafeController;
    }
    void Update() {
        // maxPoliceCapacity is forced back to 1 every frame, so a value set in the Inspector or
        // elsewhere does not last.
        maxPoliceCapacity = 1;

        // Removes entries whose police object has been destroyed. Unity's == null is true for
        // destroyed objects, and iterating backward keeps RemoveAt from skipping entries.
        for (int i = leavingPolices.Count - 1; i > -1; i--) {
            if (leavingPolices[i] == null) {
                leavingPolices.RemoveAt(i);
            }
        }        
    }
    /// <summary>
    /// Returns 0 for a null argument, which is the same value as the first index, and returns -1
    /// for a police that is not in the list.
    /// </summary>
    public int FindPoliceIndex(Police c) {
        if (c != null) {
            return polices.IndexOf(c);
        }

        return 0;
    }
    /// <summary>
    /// Always instantiates policePrefab[0] at spawnPos. It runs MovePolices once immediately and
    /// once at the end of the frame, and spawnInCD stays true between the two calls.
    /// </summary>
    IEnumerator SpawnPolice(int policeCount) {
        GameObject pl = Instantiate(policePrefab[0], spawnPos.position, Quaternion.identity);
        polices.Add(pl.GetComponent<Police>());

        MovePolices();
        spawnInCD = true;
        yield return new WaitForEndOfFrame();
        MovePolices();
        spawnInCD = false;
    }   
    public void DestroyPolice(Police c, float time) {
        Destroy(c.gameObject, time);
    }
    /// <summary>
    /// Frees every target position, then sends the police at list index i to targetPositions[i] and
    /// records that index on the police. There must be at least as many target positions as police,
    /// or the indexing throws. Because every position was just freed, the isFull check passes for
    /// each police.
    /// </summary>
    public void MovePolices() {
        for (int i = 0; i < targetPositions.Length; i++) {
            targetPositions[i].isFull = false;
        }

        for (int i = 0; i < polices.Count; i++) {
            if (!targetPositions[i].isFull) {
                MainSystemController.MainController.policeManager.polices[i]._PoliceAnimationController.StartRunAnimation();
                if (i == 0) {
                    polices[i].GetComponent<Police>().MoveTo(targetPositions[i].transform.position, null);
                    polices[i].GetComponent<Police>().policeManagerTargetPositionIndex = i;
                }
                else {
                    polices[i].GetComponent<Police>().MoveTo(targetPositions[i].transform.position, null);
                    polices[i].GetComponent<Police>().policeManagerTargetPositionIndex = i;
                }
                
                targetPositions[i].isFull = true;
            }
        }
    }
    public void PoliceAmbush() {
        if (!MainSystemController.MainController.customerManager.policeAmbushed) {
            MainSystemController.MainController.customerManager.policeAmbushed = true;
            MainSystemController.MainController.customerManager.ClearCustomerQueue(CustomerManager.QueueClearType.PoliceAmbush);
            
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PoliceSiren", 1f);
            
            ToastMessageSystem.SendToastWithTranslation("UI Text", "PoliceAmbush", 2f, true);
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "PoliceAmbush", 3f, false);
            
            StartCoroutine(SpawnPolice(1));
            
            // Stopping any running timer before starting a new one restarts the 30–60 second
            // window instead of running two timers.
            StopCoroutine("PoliceAmbushNum");
            StartCoroutine("PoliceAmbushNum");
        }        
    }
    public IEnumerator PoliceAmbushNum() {        
        yield return new WaitForSeconds(Random.Range(30f, 60f));
        MainSystemController.MainController.customerManager.policeAmbushed = false;
    }
}
