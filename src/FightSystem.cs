/*
 * On the client that owns this player, a hand trigger sends damage over Photon when a fist-mode
 * melee attack touches an animal or another player. Awake takes the AnimationController from the
 * root object. Start takes the root PhotonView, but only for hand colliders. OnTriggerEnter acts
 * only when isPlayerHands, hitAllowed, that view and IsMine all hold. Animal hits go to the master
 * client with 250. Player hits go to all clients with 5000, and only when the target is conscious
 * and the friendly-fire preference reads 0.
 */
using Photon.Pun;
using UnityEngine;

public class FightSystem : MonoBehaviourPunCallbacks
{
    public Rigidbody Rb;
    public bool isPlayerHands;
    public PhotonView photonView;

    /// <summary>
    /// Checked first in OnTriggerEnter; while false, a contact sends nothing.
    /// </summary>
    public bool hitAllowed;

    public AnimationController _AnimationController;

    private void Awake()
    {
        _AnimationController=transform.root.gameObject.GetComponent<AnimationController>();
    }

    void Start()
    {

        if (isPlayerHands ==true)
        {
            photonView = transform.root.gameObject.GetComponent<PhotonView>();
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (isPlayerHands == true && hitAllowed ==true)
        {

            // IsMine keeps the RPCs to the owning client's copy of this trigger, so one contact is
            // not sent once by every client.
            if (photonView!=null && photonView.IsMine == true && _AnimationController != null)
            {
                if (other.gameObject.CompareTag("Animal") )
                {
                    if (_AnimationController.isMeleeAttacking == true && (_AnimationController.fistModeLayerWeightFlag == true))
                    {
                        _AnimationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "PunchingApplied");
                        
                        // The animal's own PhotonView receives the RPC, and its ViewID is passed
                        // as the second argument.
                        other.gameObject.GetComponent<PhotonView>()
                            .RPC("DamageTaken", RpcTarget.MasterClient, 250, other.gameObject.GetComponent<PhotonView>().ViewID);
                        
                    }
                }
                else if(other.gameObject.CompareTag("Player")) // friendly fire dangerous
                {
                    if (_AnimationController.isMeleeAttacking == true && (_AnimationController.fistModeLayerWeightFlag == true))
                    {
                        _AnimationController.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "PunchingApplied");

                        // The AnimationController and PhotonView are read from the hit collider's
                        // root object, so touching any child collider of a player counts.
                        if (other.gameObject.transform.root.gameObject.GetComponent<AnimationController>().isPlayerUnconscious == false)
                        {
                            // PlayerPrefs.GetInt returns 0 for a key that was never set, so damage
                            // applies unless the preference holds another value.
                            if(PlayerPrefs.GetInt("_FriendlyFireModeToggleValue")==0)
                            { 
                            other.transform.root.gameObject.GetComponent<PhotonView>()
                                .RPC("DamageTaken", RpcTarget.All, 5000,
                                    other.transform.root.gameObject.GetComponent<PhotonView>().ViewID);
                            }
                        }
                        
                    }
                }
            }
            

        }
    }
}
