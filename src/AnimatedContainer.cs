/*
 * Lets a held scoop draw fill out of this container, and otherwise flips the linked button
 * animation. When the player holds a Scoop container, and the button state is on or there is no
 * button animation, the first fill entry is moved into the scoop, up to the scoop's free room,
 * with a sound. Each path that moves nothing flips the shared _status flag and passes it to the
 * animation if one is set. A full scoop also shows a toast.
 */
using UnityEngine;

public class AnimatedContainer : Container
{
    public MachineButtonAnimation machineButtonAnimation;
    private bool _status;

    public override void interactObject()
    {
        InteractableItem pickedItem = MainSystemController.MainController.pickupManager.pickedItem;

        if (pickedItem && pickedItem._type == interactableType.container)
        {
            Container pickedItemContainer = pickedItem.GetComponent<Container>();

            if (pickedItemContainer._containerType == ContainerType.Scoop)
            {
                // Transfer is only tried while the button state is on, or always when no button
                // animation is linked; otherwise the press just flips the button.
                if (_status || (machineButtonAnimation == null))
                {
                    // totalAmount is what this container holds; cupTotalAmount is the scoop's free
                    // room, e.g. capacity 100 holding 30 leaves 70.
                    float totalAmount = GetCupTotalAmount();
                    float cupTotalAmount = pickedItemContainer.cupCapacity - pickedItemContainer.GetCupTotalAmount();
                    if (cupTotalAmount > 0 && totalAmount > 0)
                    {
                        // When this container holds more than the scoop can take, only the free
                        // room is moved: holding 120 with 70 free moves 70 and leaves 50 here.
                        if (totalAmount > cupTotalAmount && pickedItemContainer.AddFill(new CupFill(fillList[0].GetFillInventoryItem(), cupTotalAmount,
                                -20)))
                        {
                            // DecreaseFill drops the entry from fillList once it falls below 0.01.
                            DecreaseFill(fillList[0], cupTotalAmount);
                            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("IceShovelFillSound", .8f);
                            return;
                        }

                        // Reached when everything fits in the free room, or when the partial
                        // AddFill was refused; AddFill refuses items the scoop does not accept or
                        // a second item in a single-fill scoop.
                        if (pickedItemContainer.AddFill(new CupFill(fillList[0].GetFillInventoryItem(), totalAmount,
                                -20)))
                        {
                            DecreaseFill(fillList[0], totalAmount);
                            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("IceShovelFillSound", 1F);
                            return;
                        }

                        if (machineButtonAnimation)
                        {
                            _status = !_status;
                            machineButtonAnimation?.UseButton(_status);
                        }
                    }
                    else
                    {
                        // The toast is shown only for a full scoop; an empty container just flips
                        // the button.
                        if (cupTotalAmount <= 0)
                        {
                            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsFull");
                        }

                        if (machineButtonAnimation)
                        {
                            _status = !_status;
                            machineButtonAnimation?.UseButton(_status);
                        }
                    }
                }
                else
                {
                    if (machineButtonAnimation)
                    {
                        _status = !_status;
                        machineButtonAnimation?.UseButton(_status);
                    }
                }
            }
            else
            {
                if (machineButtonAnimation)
                {
                    _status = !_status;
                    machineButtonAnimation?.UseButton(_status);
                }
            }
        }
        else
        {
            if (machineButtonAnimation)
            {
                _status = !_status;
                machineButtonAnimation?.UseButton(_status);
            }
        }
    }
}
