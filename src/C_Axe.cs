/*
 * Drives one axe, either held in a player's hand or thrown. A thrown axe disables its box collider
 * 1.5 s after Start. On the master client, once the axe is thrown a watcher clears canStuck after
 * the axe slows below 0.25 or after 1.5 s. Until then, ground, animal and player hits send RPCs
 * that stick the axe and play a sound, and they also damage animals, and players when the
 * friendly-fire value is 0. The hand axe can hit only while hitAllowed is open, which HitAllower
 * sets from 0.25 s to 1.5 s after it is called, and it hits a beatable customer once.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class C_Axe : MonoBehaviourPunCallbacks
{
    public Rigidbody Rb;
    
    public bool isThrowed;
    public bool canStuckChecker = true;
    public bool canStuck = true;
    public bool canHit = true;

    public bool isPlayerHandAxe;
    public PhotonView photonView;

   
    public bool hitAllowed;

    float swingSound = 0.125f;
    public bool canPlaySwingSound = true;
    void Awake()
    {
         hitAllowed = false;
    }
    void Start()
    {
        if (!isPlayerHandAxe)
        {
            StartCoroutine("disableCol");
        } else if (isPlayerHandAxe)
        {
            // A hand axe uses the view on its root object, not one of its own.
            photonView = transform.root.gameObject.GetComponent<PhotonView>();
        }
    }
    
    public IEnumerator disableCol()
    {
       
        // After 1.5 s a thrown axe stops raising triggers and canHit is cleared.
        yield return new WaitForSeconds(1.5f);
        GetComponent<BoxCollider>().enabled = false;
        canHit = false;
        
    }

    void Update()
    {
        if (PhotonNetwork.IsMasterClient)
        {
           
            // Clearing canStuckChecker right after the start means the watcher runs at most once
            // per axe.
            if (isThrowed && canStuckChecker && !isPlayerHandAxe)
            {
                
                StartCoroutine("canStuckChanger");
                canStuckChecker = false;
            }
        }   
    }
    
    
    public IEnumerator canStuckChanger()
    {
        float timer = 0;
        if (PhotonNetwork.IsMasterClient)
        {
            // The loop ends on whichever comes first. An axe that drops below 0.25 speed at 0.6 s
            // ends it then; one still flying at 1.5 s ends it by time. Either way the axe can no
            // longer stick.
            while (timer <= 1.5f && Rb.velocity.magnitude >= 0.25f)
            {
                timer += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
        yield return new WaitForEndOfFrame();
        canStuck = false;
    }

    public void HitAllower(bool status)
    {
        if (status)
        {
            // Started by name so the string-based StopCoroutine can cancel it; stopping first
            // restarts the timing, so a second call during the window begins a fresh 0.25 s delay.
            StopCoroutine("HitAllowerNum");
            StartCoroutine("HitAllowerNum");
        }
        else
        {
            // Passing false cancels any pending window and closes it at once.
            StopCoroutine("HitAllowerNum");
            hitAllowed = false;
        }
           
    }
    
    public IEnumerator HitAllowerNum()
    {
        // The window opens 0.25 s after the call and closes 1.5 s after it.
        yield return new WaitForSeconds(0.25f);
        hitAllowed = true;
        yield return new WaitForSeconds(1.25f);
        hitAllowed = false;
    }
    
    

    
    private void OnTriggerEnter(Collider other)
    {
        // Only the master resolves thrown-axe hits, so each stick, sound and damage RPC is sent
        // once rather than once per client.
        if (PhotonNetwork.IsMasterClient && !isPlayerHandAxe)
        {
            if (other.gameObject.CompareTag("Ground"))
            {
                // The speed check keeps an axe that is lying still from sticking again.
                if (Rb.velocity.magnitude >= 0.25f && canStuck)
                {
                    // The ground passes false and -1 where the other branches pass true and the
                    // view ID of the object hit.
                    transform.root.gameObject.GetComponent<PhotonView>().RPC("ChangeRb", RpcTarget.All, false,-1);
                    MainSystemController.MainController._animationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "AxeStucked");
                }
            } else if (other.gameObject.CompareTag("Animal"))
            {
                if (Rb.velocity.magnitude >= 0.25f && canStuck)
                {
                    transform.root.gameObject.GetComponent<PhotonView>().RPC("ChangeRb", RpcTarget.All, true, other.GetComponent<PhotonView>().ViewID);
                    MainSystemController.MainController._animationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "AxeStamped");
                    other.gameObject.GetComponent<PhotonView>().RPC("DamageTaken", RpcTarget.MasterClient, 1000,other.gameObject.GetComponent<PhotonView>().ViewID);
                        
                }
            } else if (other.gameObject.CompareTag("Player"))
            {
                if (Rb.velocity.magnitude >= 0.25f && canStuck)
                {
                    transform.root.gameObject.GetComponent<PhotonView>().RPC("ChangeRb", RpcTarget.All, true, other.gameObject.transform.root.gameObject.GetComponent<PhotonView>().ViewID);
                    MainSystemController.MainController._animationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "AxeStamped");
                    // PlayerPrefs.GetInt returns 0 for a missing key, so player damage also
                    // applies when the setting was never saved.
                    if (PlayerPrefs.GetInt("_FriendlyFireModeToggleValue") == 0)
                    {
                        other.transform.root.gameObject.GetComponent<PhotonView>().RPC("DamageTaken",RpcTarget.All, 5000, other.transform.root.gameObject.GetComponent<PhotonView>().ViewID);
                    }
                }
            }
        }
        
        // This branch runs on whichever client sees the trigger, not only on the master.
        if (isPlayerHandAxe && hitAllowed)
        {
            // The && chain stops before GetComponent<Customer>() is used when the club is inactive
            // or the object has no Customer.
            if (other.gameObject.CompareTag("Customer") && MainSystemController.MainController.utilityController._isClubActive && other.GetComponent<Customer>() && other.GetComponent<Customer>().isBeatable)
            {
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BatHit", 1);
                other.gameObject.GetComponent<DamageHandler>().DamageTaken(1000, 0);
                if (other.GetComponent<Customer>().damageHandler._charType == CharType.customer)
                {
                    // Means it is  not an regular npc but customer
                    MainSystemController.MainController.cafeController.popularityController.DecreasePopularity(20);
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "PopularityDecreased", 2f);
                    CustomEventSystem.TriggerAchivementEvent("customer_beat",1);
                }
                
                // Closing the window means one swing hits at most one customer until HitAllower
                // reopens it.
                hitAllowed = false;
            }
           
            
        }
        
        

    }
}
