/*
 * A world item that can be picked back into the local inventory, reparented to a networked object
 * over RPC, and that plays impact sounds on the master client. Start looks up the object named
 * Player for its AnimationController and finds the InventoryManager. It also hooks the animation
 * start and end events and records createdTime. Interacting adds one of correspodingItem to the
 * inventory. If that succeeds, a pickup sound plays on all clients and every client is asked, via
 * the server, to destroy the room object.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
public class DroppedItem : InteractableItem
{
    [HideInInspector]
    public InventoryManager _inventoryManager;
    public Rigidbody Rb;
    /// <summary>
    /// Time.time at Start, in seconds since play began.
    /// </summary>
    public float createdTime;
    public string droppedType = "";
    public GameObject C_Axe;
    // Start is called before the first frame update
    void Start()
    {
        _playerAnimationController = GameObject.Find("Player").gameObject.GetComponent<AnimationController>();
        _inventoryManager = FindObjectOfType<InventoryManager>();
        _playerAnimationController.animationStarted.AddListener(animationStarted);
        _playerAnimationController.animationEnded.AddListener(animationEnded);
        createdTime = Time.time;
    }
    public override void interactObject()
    {
        // The inventory is updated first. The sound and destroy RPCs run only when
        // increaseItemCount returns true, so a refused pickup leaves the item in place.
        if (_inventoryManager != null && _inventoryManager.increaseItemCount(correspodingItem, 1, true))
        {
            MainSystemController.MainController._animationController._Controller.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "PickUpItem");
            GetComponent<PhotonView>().RPC("destroyRoomObject", RpcTarget.AllViaServer);
        }
    }
    /// <summary>
    /// Runs on each client that receives it. The body becomes kinematic in every case, but it is
    /// reparented only when isDynamic is true. If the target's root is tagged Player, the item goes
    /// under that player's Root/Hips bone; otherwise it goes directly under the target. newParentId
    /// must resolve through PhotonView.Find.
    /// </summary>
    [PunRPC]
    public void ChangeRb(bool isDynamic, int newParentId)
    {
        Rb.isKinematic = true;
        if (isDynamic)
        {
            if(PhotonView.Find(newParentId).gameObject.transform.root.gameObject.CompareTag("Player"))
            {
                transform.parent = PhotonView.Find(newParentId).gameObject.transform.Find("Root").gameObject.transform.Find("Hips").gameObject.transform;
            }
            else
            {
                transform.parent = PhotonView.Find(newParentId).gameObject.transform;
            }
        }
    }
    private void OnCollisionEnter(Collision other)
    {
        if (PhotonNetwork.IsMasterClient)
        {
            // For the hatched axe item, hitting the ground, an animal or a player clears the axe's
            // swing-sound flag and plays the stone impact sound on all clients.
            if (correspodingItem != null && correspodingItem.identifierName == "_hatchedaxe")
            {
                if (other.gameObject.CompareTag("Ground") || other.gameObject.CompareTag("Animal") || other.gameObject.CompareTag("Player"))
                {

                    C_Axe.GetComponent<C_Axe>().canPlaySwingSound = false;
                    if (!C_Axe.GetComponent<C_Axe>().canPlaySwingSound)
                    {
                        MainSystemController.MainController._animationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "StoneImpactSound");
                    }
                }
            }
        }
        
        if (PhotonNetwork.IsMasterClient)
        {
            // A big stone plays its impact sound only on ground hits at a speed of 0.25 or more,
            // so slow contacts stay silent.
            if (Rb.velocity.magnitude >= 0.25f)
            {
                if (other.gameObject.CompareTag("Ground"))
                {
                    if (correspodingItem != null && correspodingItem.identifierName == "_stone_big")
                    {
                        MainSystemController.MainController._animationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "StoneImpactSound");
                    }
                }
            }
        }
    }
}
