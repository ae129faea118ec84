/*
 * Adds one of correspodingItem to the player's inventory on interaction or pickup. Interaction
 * plays the "PickUpItem" sound on all clients over a Photon RPC, but only when increaseItemCount
 * reports success; pickup passes false as a third argument and plays no sound. Destroying the
 * object first clears the animation controller's interactable reference if it points here and
 * removes it from its stack.
 */
using UnityEngine;
using Photon.Pun;

public class CollectableItem : InteractableItem
{
    private SpawnPoint spawnNode;

    [HideInInspector] public InventoryManager _inventoryManager;

     void Start()
    {
        // Start needs a scene object named "Player" with an AnimationController, since the result
        // is used without a null check.
        _playerAnimationController = GameObject.Find("Player").gameObject.GetComponent<AnimationController>();
        _inventoryManager = MainSystemController.MainController._inventoryManager;

        _playerAnimationController.animationStarted.AddListener(animationStarted);
        _playerAnimationController.animationEnded.AddListener(animationEnded);
    }

    public override void interactObject()
    {
        if (_inventoryManager)
        {
            if (_inventoryManager.increaseItemCount(correspodingItem, 1))
            {
                MainSystemController.MainController._animationController._Controller.GetComponent<PhotonView>().RPC("playCustomSoundRPC", RpcTarget.All, "PickUpItem");
            }
        }
    }

    public override void destroyRoomObject()
    {
	    
        // Clearing the reference keeps the animation controller from holding a destroyed object as
        // its current interactable.
        if (MainSystemController.MainController._animationController.Interactable_Object == this)
        {
            MainSystemController.MainController._animationController.Interactable_Object = null;
        }

        if (stackParent != null)
        {
            stackParent.removeFromStackList(this);
        }

        Destroy(this.gameObject);
    }

    public override void pickUpItem()
    {
        if (canPickedUp)
        {
            MainSystemController.MainController._inventoryManager.increaseItemCount(correspodingItem, 1, false);
        }
    }
}
