using UnityEngine;

/// <summary>
/// Decoration picture; pickup is its only behaviour.
/// </summary>
public class WallPicture : InteractableItem
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void pickUpItem()
    {
        // Unlike other props, it does not touch any possible-interaction list on pickup.
        if (canPickedUp)
        {
            MainSystemController.MainController.pickupManager.PickupItem(this);
            if (stackParent != null)
            {
                stackParent.removeFromStackList(this);
            }
        }
    }
}
