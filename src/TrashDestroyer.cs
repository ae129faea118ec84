/*
 * A trash bin that destroys the item the player holds, which must be destroyable. A knockbox is
 * emptied instead of destroyed, and any other item is removed through DePlaceItem. The indoor bin
 * refuses plastic garbage bags, which only the outside container takes. Each successful throw
 * opens the lid, shakes the bin and spawns dust, and Update closes the lid once more than a second
 * has passed since the last throw.
 */
using DG.Tweening;
using HighlightPlus;
using UnityEngine;

public class TrashDestroyer : InteractableItem
{
    Vector3 lidStartPos;
    /// <summary>
    /// The bin's own local position, restored before each shake so that a shake killed midway
    /// leaves no offset.
    /// </summary>
    Vector3 garbageBagStartPos;
    /// <summary>
    /// Time.time of the last LidStatus(true) call; Update measures against it to decide when to
    /// close the lid.
    /// </summary>
    float lastGarbageAddedTime;

    public GameObject dustParticle;
    public GameObject lidObject;
    public Vector3 lidAnimAngle = new Vector3(30, 0, 0);
    bool lidStatus;

    public bool isOutsideContainer;

    Tween t1;
    Tween t2;
    public override void interactObject()
    {
        if (isOutsideContainer)
        {
            // Nothing happens when no item is held.
            if (MainSystemController.MainController.pickupManager.GetPickedItem())
            {

                if (!MainSystemController.MainController.pickupManager.GetPickedItem().canDestroyable)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 1f, true, false);
                    return;
                }

                if (MainSystemController.MainController.pickupManager.GetPickedItem()
                    && MainSystemController.MainController.pickupManager.GetPickedItem().canDestroyable)
                {

                    InteractableItem i = MainSystemController.MainController.pickupManager.GetPickedItem();

                    // A held knockbox is kept and only its contents are emptied, with the place
                    // sound and lid animation. An empty one gives the CupIsEmpty toast instead. If
                    // its container type is not Knockbox, it falls through and is removed like any
                    // other item.
                    if (i._type == interactableType.KnockBox)
                    {
                        if (i.GetComponent<EspressoKnockBox>().container._containerType == Container.ContainerType.Knockbox)
                        {
                            if (i.GetComponent<EspressoKnockBox>().container.fillList.Count == 0)
                            {
                                ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsEmpty", 1f, false, true, true);
                                return;
                            }

                            i.GetComponent<EspressoKnockBox>().container.EmptyContainer();

                            LidStatus(true);
                            PlayDustParticle();

                            MainSystemController.MainController._animationController._Controller.playCustomAudioClip(placeSound, 0.5f);
                            return;

                        }
                    }

                    LidStatus(true);
                    PlayDustParticle();
                    MainSystemController.MainController.pickupManager.DePlaceItem();
                }
            }
        }
        else
        {
            if (MainSystemController.MainController.pickupManager.GetPickedItem())
            {
                if (!MainSystemController.MainController.pickupManager.GetPickedItem().canDestroyable)
                {
                    ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThisActionNotAvailableRightNow", 1f, true, false);
                    return;
                }
                InteractableItem i = MainSystemController.MainController.pickupManager.GetPickedItem();

           

                if (i && i.canDestroyable)
                {
                    if (i._type == interactableType.KnockBox)
                    {
                        if (i.GetComponent<EspressoKnockBox>().container._containerType == Container.ContainerType.Knockbox)
                        {
                            if (i.GetComponent<EspressoKnockBox>().container.fillList.Count == 0)
                            {
                                ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsEmpty", 1f, false, true, true);
                                return;
                            }

                            i.GetComponent<EspressoKnockBox>().container.EmptyContainer();

                            LidStatus(true);
                            PlayDustParticle();
                            MainSystemController.MainController._animationController._Controller.playCustomAudioClip(placeSound, 0.5f);
                            return;

                        }
                    }
                    // Indoor only: garbage bags are refused with a toast pointing to the large bin
                    // outside, and they stay in hand.
                    if (i.GetComponent<PlasticGarbageBag>() != null)
                    {
                        ToastMessageSystem.SendInfoWithTranslation("UI Text", "ThrowThisGarbageInTheLargeTrashBoxOutside", 1.5f, true, false);
                        return;
                    }



                    LidStatus(true);
                    PlayDustParticle();
                    MainSystemController.MainController.pickupManager.DePlaceItem();
                }
            }
        }

    }

    /// <summary>
    /// Start positions are captured here, before any tween moves the lid or the bin.
    /// </summary>
    void Awake()
    {
        base.Awake();
        this.lidStartPos = this.lidObject.transform.localPosition;
        this.garbageBagStartPos = this.transform.localPosition;
        this.effect = base.GetComponent<HighlightEffect>();
    }

    void Update()
    {
        // For example, throws at 10.0 s and 10.8 s keep the lid open until just after 11.8 s,
        // because each throw resets lastGarbageAddedTime.
        if (this.lidStatus && Time.time - this.lastGarbageAddedTime > 1f)
        {
            this.LidStatus(false);
        }
    }

    public void PlayDustParticle()
    {
        if (this.dustParticle)
        {
            // Parented with its world position kept, then moved to the prefab's own local offset,
            // so the dust appears at that offset from the bin.
            GameObject go = UnityEngine.Object.Instantiate(this.dustParticle);
            go.transform.SetParent(this.transform, true);
            go.transform.localPosition = this.dustParticle.transform.localPosition;
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Opening plays the throw sound and turns the lid to lidAnimAngle in 0.25 s. Closing returns
    /// it to zero rotation in 0.45 s with a bounce. Both first kill the running lid and shake
    /// tweens, then shake the bin for 0.15 s with strength 0.05 per axis.
    /// </summary>
    public void LidStatus(bool status)
    {
        if (status)
        {
            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BinThrow",1f);
            t1.Kill();
            t1 = this.lidObject.transform.DOLocalRotate(this.lidAnimAngle, 0.25f, RotateMode.Fast);
            t2.Kill();
            transform.localPosition = garbageBagStartPos;
            t2 = transform.DOShakePosition(.15f, Vector3.one / 20f, 5, 90);
            this.lastGarbageAddedTime = Time.time;
            this.lidStatus = true;
        }
        else
        {
            t1.Kill();
            t1 = this.lidObject.transform.DOLocalRotate(new Vector3(0, 0, 0), .45f, RotateMode.Fast).SetEase(Ease.OutBounce);
            t2.Kill();
            transform.localPosition = garbageBagStartPos;
            t2 = transform.DOShakePosition(.15f, Vector3.one / 20f, 5, 90);
            this.lidStatus = false;
        }
    }
}
