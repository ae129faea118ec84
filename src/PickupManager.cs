/*
 * Lets the player hold one item at a time in a pick point and then place it where the screen
 * centre points, drop it, or store it in the inventory. PickupItem takes an item only when hands
 * are empty, parents it through SetPickedItem and sets currentGhost to a placement preview: a new
 * ghost prefab for build items, otherwise the shared dummyPlaceObject. Each frame Update first
 * calls PlaceItem, which acts on the Interaction or ESC input using canPlaceItem and the hit r
 * left by the previous frame's raycast. Update then re-aims the ghost by raycast and refreshes the
 * hand machine prompts. ResetPickItem ends a hold by clearing pickedItem. DePlaceItem and
 * PlaceItemAnimation clear only currentGhost, so the next PlaceItem run finishes the release.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Localization.Settings;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// Needs an AnimationController on the same GameObject, because its pick points are the parents a
/// held item hangs from.
/// </summary>
public class PickupManager : MonoBehaviour
{
    // PUBLIC VARIABLES
    public float itemPickAnimTime = 0.25f;
    public Transform trashPositon;
    /// <summary>
    /// Layers the centre-screen placement raycast in Update can hit; trigger colliders are ignored
    /// no matter what this mask holds.
    /// </summary>
    public LayerMask hitMask;
    /// <summary>
    /// Shared preview used as currentGhost for every non-build item. PickupItem copies the item's
    /// BoxCollider center and size into it, and the release paths hide it again.
    /// </summary>
    public BuildingGhost dummyPlaceObject;
    public Transform pickHidePoint;
    /// <summary>
    /// Placement reach in world units. Ground, wall and placeable spots count only within 5, and
    /// ceilings within 5 * 5 = 25. PlaceItem also compares it with r.distance to choose the too-far
    /// message.
    /// </summary>
    private float maxDropDistance = 5.0f;
    /// <summary>
    /// Length of the placement ray. When nothing is hit within 50 units, the ghost stays where it
    /// was and canPlaceItem keeps its last value.
    /// </summary>
    public float maxHitDistance = 50f;

    // PRIVATE VARIABLES
    private MachineSlot machineSlot;
    /// <summary>
    /// Supplies the left and right hand pick points, their legacy transforms and the build item
    /// pick point used by SetPickedItem and TogglePickedObjectGFX.
    /// </summary>
    private AnimationController animationController;
    /// <summary>
    /// Item currently held, or null with empty hands. Update runs placement and prompt logic only
    /// while it is set.
    /// </summary>
    public InteractableItem pickedItem;
    private Camera mainCam;
    /// <summary>
    /// Placement preview that follows the raycast: an instantiated ghost prefab for build items,
    /// dummyPlaceObject otherwise, and null once the item is released.
    /// </summary>
    private BuildingGhost currentGhost;
    /// <summary>
    /// When set, PlaceItemAnimation destroys this object and clears it.
    /// </summary>
    public GameObject currentTrash;
    /// <summary>
    /// Verdict of the last raycast test. PlaceItem reads it at the start of the next Update, before
    /// the raycast refreshes it.
    /// </summary>
    private bool canPlaceItem;
    /// <summary>
    /// Tween handles are killed before new ones start, so an earlier move or turn cannot keep
    /// pulling the item after it changes parent.
    /// </summary>
    public Tween itemPickTween;
    public Tween itemPickRotateTween;
    public Tween itemPlaceTween;
    public GameObject EmptyTweenObject;
    /// <summary>
    /// Time.time at the moment ESC last stored the held item in the inventory.
    /// </summary>
    [HideInInspector] public float lastObjectAddedInventoryTime;
    /// <summary>
    /// Last raycast hit, kept across frames. Its default has distance 0, so a build item refused
    /// before any hit gets the not-here message rather than the too-far one.
    /// </summary>
    private RaycastHit r;


    /// <summary>
    /// Local position far from any view. TogglePickedObjectGFX moves pick points here to hide what
    /// they hold without disabling it.
    /// </summary>
    private Vector3 farPosition = new Vector3(10000, 10000, 10000);

    public MachineSlot MachineSlot
    {
        set { machineSlot = value; }
        get { return machineSlot; }
    }
    public GameObject CurrentTrash
    {
        set { currentTrash = value; }
        get { return currentTrash; }
    }


    // LIFECYCLE METHODS
    void Awake()
    {
        // Registers this instance on the main controller during Awake, so other components can
        // reach the held item through it.
        MainSystemController.MainController.pickupManager = this;
        animationController = GetComponent<AnimationController>();
        mainCam = Camera.main;
    }

    // INITIALIZATION METHODS
    public void Initialize(bool isTutorialCompleted)
    {
        
    }

    // UTILITY METHODS
    public void TogglePickedObjectGFX(bool sideSpecific = false, bool side = true, bool stat = false)
    {

        // stat true hides and stat false restores. With sideSpecific, side true selects the left
        // pick point and false the right; otherwise both move. Restoring copies the local position
        // of the matching legacy transform. Example: (true, false, true) sends only
        // pickPoint_Right to farPosition.
        if (sideSpecific)
        {
            if (side)
            {
                if (stat)
                {
                    animationController.pickPoint_Left.transform.localPosition = farPosition;
                    return;
                }

                // Puts the left pick point back at its legacy transform's local position, which
                // makes its item visible again.
                animationController.pickPoint_Left.transform.localPosition = animationController.pickPoint_LeftLegacyTransform.transform.localPosition;
                return;
            }
            
            if (stat)
            {
                animationController.pickPoint_Right.transform.localPosition = farPosition;
                return;
            }
            animationController.pickPoint_Right.transform.localPosition = animationController.pickPoint_RightLegacyTransform.transform.localPosition;
            return;
        }

        // Without sideSpecific both hands change together.
        if (stat)
        {
            animationController.pickPoint_Left.transform.localPosition = farPosition;
            animationController.pickPoint_Right.transform.localPosition = farPosition;
            return;
        }

        animationController.pickPoint_Left.transform.localPosition = animationController.pickPoint_LeftLegacyTransform.transform.localPosition;
        animationController.pickPoint_Right.transform.localPosition = animationController.pickPoint_RightLegacyTransform.transform.localPosition;
          
    }
    /// <summary>
    /// PlaceItem runs first, so input is judged against the previous frame's placement test.
    /// PlaceItem may release the item, which is why later steps check currentGhost and pickedItem
    /// again. Update then aims the ghost and updates the hand machine prompts.
    /// </summary>
    private void Update()
    {
        if (pickedItem)
        {
            PlaceItem();

            // Skipped when PlaceItem has just released the item and cleared the ghost.
            if (currentGhost != null)
            {
                RaycastHit hit;
                // Casts a ray through the viewport centre (0.5, 0.5) of Camera.main, limited by
                // maxHitDistance and hitMask and ignoring triggers. On a miss, none of the steps
                // below run.
                if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out hit, maxHitDistance, hitMask, QueryTriggerInteraction.Ignore))
                {
                    // Kept so that PlaceItem can make its too-far check on the next frame.
                    r = hit;
                    // Each build type accepts only its own surface tags. Any other hit still moves
                    // the ghost to the hit point but forbids placement.
                    if (currentGhost._buildType == BuildingGhost.buildType.ceiling)
                    {
                        if (hit.collider.CompareTag("Ceiling"))
                        {
                            // Ceilings allow five times the normal reach. With maxDropDistance 5,
                            // a hit 20 units away is valid and one at 26 is not.
                            if (hit.distance <= maxDropDistance * 5)
                            {
                                canPlaceItem = true;
                            }
                            else
                            {
                                canPlaceItem = false;
                            }
                            currentGhost.transform.position = hit.point;
                        }
                        else if (hit.collider.CompareTag("Ground") || (hit.collider.CompareTag("Placeable")))
                        {
                            canPlaceItem = false;
                            // Ground or desk hits move a ceiling ghost by its customOffset but
                            // never allow placement.
                            currentGhost.transform.position = hit.point + currentGhost.customOffset;
                        }
                        else
                        {
                            canPlaceItem = false;
                            currentGhost.transform.position = hit.point;
                        }
                    }
                    else if (currentGhost._buildType == BuildingGhost.buildType.wall)
                    {
                        // Walls use the normal reach and also turn the ghost to lie along the
                        // surface.
                        if (hit.collider.CompareTag("Walls"))
                        {
                            if (hit.distance <= maxDropDistance)
                            {
                                canPlaceItem = true;
                            }
                            else
                            {
                                canPlaceItem = false;
                            }
                            // The cross product of this object's up axis and the wall normal is a
                            // horizontal direction along the wall. For a wall facing +X with up
                            // +Y, t2 is (0, 0, -1).
                            Vector3 t2 = Vector3.Cross(transform.up, hit.normal);

                            currentGhost.transform.position = hit.point + currentGhost.customOffset;
                            // LookRotation(-t2) points the ghost's forward along the wall, and
                            // then the ghost's wallRotation Euler offset is added. In the +X
                            // example, -t2 is (0, 0, 1), which gives an identity base rotation.
                            currentGhost.transform.rotation = Quaternion.Euler(Quaternion.LookRotation(-t2).eulerAngles + currentGhost.wallRotation);
                        }
                        else
                        {
                            canPlaceItem = false;
                            currentGhost.transform.position = hit.point;
                        }

                    }
                    else if (currentGhost._buildType == BuildingGhost.buildType.ground)
                    {
                        // Floor items need a Ground hit within maxDropDistance.
                        if (hit.collider.CompareTag("Ground"))
                        {
                            if (hit.distance <= maxDropDistance)
                            {
                                canPlaceItem = true;
                            }
                            else
                            {
                                canPlaceItem = false;
                            }
                            currentGhost.transform.position = hit.point;
                        }
                        else
                        {
                            canPlaceItem = false;
                            currentGhost.transform.position = hit.point;
                        }
                    }
                    else if (currentGhost._buildType == BuildingGhost.buildType.placeable)
                    {
                        // Desk-only placeables need a Placeable hit; other placeables accept
                        // Placeable or Ground.
                        if (currentGhost.isOnlyPlaceableOnDesk)
                        {
                            if (hit.collider.CompareTag("Placeable"))
                            {
                                if (hit.distance <= maxDropDistance)
                                {
                                    canPlaceItem = true;
                                }
                                else
                                {
                                    canPlaceItem = false;
                                }
                                currentGhost.transform.position = hit.point;
                            }
                            else
                            {
                                canPlaceItem = false;
                                currentGhost.transform.position = hit.point;
                            }
                        }
                        else if (hit.collider.CompareTag("Placeable") || hit.collider.CompareTag("Ground"))
                        {
                            if (hit.distance <= maxDropDistance)
                            {
                                canPlaceItem = true;
                            }
                            else
                            {
                                canPlaceItem = false;
                            }
                            currentGhost.transform.position = hit.point;
                        }
                        else
                        {
                            canPlaceItem = false;
                            currentGhost.transform.position = hit.point;
                        }
                    }

                    else
                    {
                        // Any other build type uses the ground rule.
                        if (hit.collider.CompareTag("Ground"))
                        {
                            if (hit.distance <= maxDropDistance)
                            {
                                canPlaceItem = true;
                            }
                            else
                            {
                                canPlaceItem = false;
                            }
                            currentGhost.transform.position = hit.point;

                        }
                        else
                        {
                            canPlaceItem = false;
                            currentGhost.transform.position = hit.point;
                        }
                    }
                }
            }


            // Prompts are handled only for held hand machines with isManuel set. For any other
            // item, or when PlaceItem has just released the item, the else branch hides every
            // prompt.
            if (pickedItem && pickedItem.GetComponent<BaseHandMachine>() && pickedItem.GetComponent<BaseHandMachine>().isManuel)
            {
                //Manuel Hand Machine with out hold
                if (pickedItem.GetComponent<BaseHandMachine>())
                {
                    if (pickedItem.GetComponent<BaseHandMachine>().isManuel)
                    {
                        // Outside interaction mode, a runnable machine offers its action button
                        // and hides the ESC button and progress slider. If CanMachineRun is false,
                        // the prompts keep their state from the previous frame.
                        if (!MainSystemController.MainController.utilityController._isInteractionModeActive)
                        {
                            if (pickedItem.GetComponent<BaseHandMachine>().CanMachineRun())
                            {
                                // Type checks run in this order and stop at the first match, so an
                                // item carrying both HandGrinder and HandFrother shows only the
                                // grind button.
                                if (pickedItem.GetComponent<HandGrinder>() != null)
                                {
                                    //Activate grind ui and disable esc one

                                    if (MainSystemController.MainController.interactionController.Interactable_Object == null)
                                    {
                                        // Each action button shows only while the interaction
                                        // controller has no Interactable_Object and hides as soon
                                        // as it has one.
                                        MainSystemController.MainController._gameUIController._OverlayController.grindButton.SetActive(true);
                                    }
                                    else
                                    {
                                        MainSystemController.MainController._gameUIController._OverlayController.grindButton.SetActive(false);
                                    }
                                }
                                else if (pickedItem.GetComponent<HandFrother>() != null)
                                {
                                    //Activate froth ui and disable esc one
                                    if (MainSystemController.MainController.interactionController.Interactable_Object == null)
                                    {
                                        MainSystemController.MainController._gameUIController._OverlayController.frothButton.SetActive(true);
                                    }
                                    else
                                    {
                                        MainSystemController.MainController._gameUIController._OverlayController.frothButton.SetActive(false);
                                    }
                                }
                                else if (pickedItem.GetComponent<WhipCreamer>() != null)
                                {
                                    //Activate shake ui and disable esc one
                                    if (MainSystemController.MainController.interactionController.Interactable_Object == null)
                                    {
                                        // WhipCreamer shares the shake button with ShakerFunction.
                                        MainSystemController.MainController._gameUIController._OverlayController.shakeButton.SetActive(true);
                                    }
                                    else
                                    {
                                        MainSystemController.MainController._gameUIController._OverlayController.shakeButton.SetActive(false);
                                    }
                                }
                                else if (pickedItem.GetComponent<ShakerFunction>() != null)
                                {
                                    //Activate shake ui and disable esc one
                                    if (MainSystemController.MainController.interactionController.Interactable_Object == null)
                                    {
                                        MainSystemController.MainController._gameUIController._OverlayController.shakeButton.SetActive(true);
                                    }
                                    else
                                    {
                                        MainSystemController.MainController._gameUIController._OverlayController.shakeButton.SetActive(false);
                                    }
                                }
                                // Runs for any runnable manual machine, including one that matches
                                // none of the four types.
                                MainSystemController.MainController._gameUIController._OverlayController.e_InteractEscButton.SetActive(false);
                                MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            //Disable grinder ui , enable ESC one
                            MainSystemController.MainController._gameUIController._OverlayController.grindButton.SetActive(false);
                            MainSystemController.MainController._gameUIController._OverlayController.frothButton.SetActive(false);
                            MainSystemController.MainController._gameUIController._OverlayController.shakeButton.SetActive(false);
                            // In interaction mode the ESC button and slider take over from the
                            // action buttons.
                            MainSystemController.MainController._gameUIController._OverlayController.e_InteractEscButton.SetActive(true);
                            MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.gameObject.SetActive(true);
                            // check hand machine is grinder?
                            if (pickedItem.GetComponent<HandGrinder>() != null)
                            {
                                // The label comes from an asynchronous lookup in the UI Text
                                // table. If the lookup has already finished, the text is applied
                                // now; otherwise it is applied when Completed fires.
                                AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Grind");
                                if (nameOp.IsDone)
                                    MainSystemController.MainController._gameUIController._OverlayController.pressE_InteractInfoText.GetComponent<TMP_Text>().text = nameOp.Result;
                                else
                                {
                                    nameOp.Completed += (o) =>
                                    {
                                        MainSystemController.MainController._gameUIController._OverlayController.pressE_InteractInfoText.GetComponent<TMP_Text>().text = nameOp.Result;
                                    };
                                }
                                // The pressE_Text colour is set to green on every frame spent in
                                // interaction mode.
                                MainSystemController.MainController._gameUIController._OverlayController.pressE_Text.GetComponent<TMP_Text>().color = Color.green;
                                // Eases the slider toward completionPercentage instead of jumping:
                                // each frame it covers 5 * deltaTime of the gap. At 50 fps a
                                // slider at 0 that is heading for 1 reaches 0.1 after one frame.
                                MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.value = Mathf.Lerp(MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.value, pickedItem.GetComponent<BaseHandMachine>().completionPercentage, 5 * Time.deltaTime);
                            }
                            // check hand machine is frother?
                            else if (pickedItem.GetComponent<HandFrother>() != null)
                            {
                                AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Froth");
                                if (nameOp.IsDone)
                                    MainSystemController.MainController._gameUIController._OverlayController.pressE_InteractInfoText.GetComponent<TMP_Text>().text = nameOp.Result;
                                else
                                {
                                    nameOp.Completed += (o) =>
                                    {
                                        MainSystemController.MainController._gameUIController._OverlayController.pressE_InteractInfoText.GetComponent<TMP_Text>().text = nameOp.Result;
                                    };
                                }
                                MainSystemController.MainController._gameUIController._OverlayController.pressE_Text.GetComponent<TMP_Text>().color = Color.green;
                                // Frother, whip creamer and shaker ease faster, covering 6 *
                                // deltaTime of the gap per frame. That is 0.12 of the gap at 50
                                // fps.
                                MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.value = Mathf.Lerp(MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.value, pickedItem.GetComponent<BaseHandMachine>().completionPercentage, 6 * Time.deltaTime);
                            }
                            // check hand machine is WhipCreamer?
                            else if (pickedItem.GetComponent<WhipCreamer>() != null)
                            {
                                // WhipCreamer reuses the Froth label key.
                                AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Froth");
                                if (nameOp.IsDone)
                                    MainSystemController.MainController._gameUIController._OverlayController.pressE_InteractInfoText.GetComponent<TMP_Text>().text = nameOp.Result;
                                else
                                {
                                    nameOp.Completed += (o) =>
                                    {
                                        MainSystemController.MainController._gameUIController._OverlayController.pressE_InteractInfoText.GetComponent<TMP_Text>().text = nameOp.Result;
                                    };
                                }
                                MainSystemController.MainController._gameUIController._OverlayController.pressE_Text.GetComponent<TMP_Text>().color = Color.green;
                                MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.value = Mathf.Lerp(MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.value, pickedItem.GetComponent<BaseHandMachine>().completionPercentage, 6 * Time.deltaTime);
                            }
                            // check hand machine is ShakerFunction?
                            else if (pickedItem.GetComponent<ShakerFunction>() != null)
                            {
                                // The shaker is the only one of these types that looks up the
                                // Shake label.
                                AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Shake");
                                if (nameOp.IsDone)
                                    MainSystemController.MainController._gameUIController._OverlayController.pressE_InteractInfoText.GetComponent<TMP_Text>().text = nameOp.Result;
                                else
                                {
                                    nameOp.Completed += (o) =>
                                    {
                                        MainSystemController.MainController._gameUIController._OverlayController.pressE_InteractInfoText.GetComponent<TMP_Text>().text = nameOp.Result;
                                    };
                                }
                                MainSystemController.MainController._gameUIController._OverlayController.pressE_Text.GetComponent<TMP_Text>().color = Color.green;
                                MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.value = Mathf.Lerp(MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.value, pickedItem.GetComponent<BaseHandMachine>().completionPercentage, 6 * Time.deltaTime);
                            }
                        }

                    }
                }

            }
            else
            {
                //Disable grinder ui
                MainSystemController.MainController._gameUIController._OverlayController.grindButton.SetActive(false);
                MainSystemController.MainController._gameUIController._OverlayController.frothButton.SetActive(false);
                MainSystemController.MainController._gameUIController._OverlayController.shakeButton.SetActive(false);
                // Unlike the empty-hands branch below, this branch also hides the ESC button and
                // the slider.
                MainSystemController.MainController._gameUIController._OverlayController.e_InteractEscButton.SetActive(false);
                MainSystemController.MainController._gameUIController._OverlayController.e_InteractSlider.gameObject.SetActive(false);


            }

        }
        else
        {
            //Disable grinder ui
            MainSystemController.MainController._gameUIController._OverlayController.grindButton.SetActive(false);
            // With empty hands only the three action buttons are hidden; the ESC button and slider
            // are left as they are.
            MainSystemController.MainController._gameUIController._OverlayController.frothButton.SetActive(false);
            MainSystemController.MainController._gameUIController._OverlayController.shakeButton.SetActive(false);
        }

    }


    // GETTERS AND SETTERS
    public InteractableItem GetPickedItem()
    {
        return this.pickedItem;
    }


    /// <summary>
    /// Makes the given item the held one and moves it into a pick point. Build items snap to
    /// buildItemPickPoint; other items glide to the left hand when pickSide is false, or the right
    /// hand by default. The item must be non-null, because only the pick event is guarded.
    /// </summary>
    public void SetPickedItem(InteractableItem pickedItem, bool pickSide = true)
    {
        this.pickedItem = pickedItem;
        // Fires the pick event, with count 1, for items linked to a correspodingItem.
        if (pickedItem && pickedItem.GetComponent<InteractableItem>().correspodingItem)
        {
            CustomEventSystem.TriggerPickEvent(pickedItem.correspodingItem, 1);
        }

        if (pickedItem.isBuildItem)
        {
            // SetParent keeps the world pose, and then the old localScale is written back. The
            // item therefore keeps its local scale values under the new parent rather than its
            // world size.
            Vector3 t = pickedItem.transform.localScale;
            pickedItem.transform.SetParent(animationController.buildItemPickPoint.transform, true);
            pickedItem.transform.localScale = t;
        }
        else if (!pickSide)
        {
            Vector3 t = pickedItem.transform.localScale;
            pickedItem.transform.SetParent(animationController.pickPoint_Left.transform, true);
            pickedItem.transform.localScale = t;
        }
        else
        {
            Vector3 t = pickedItem.transform.localScale;
            pickedItem.transform.SetParent(animationController.pickPoint_Right.transform, true); //Default Pickup Location
            pickedItem.transform.localScale = t;
        }

        if (pickedItem.isBuildItem)
        {
            // Build items jump straight to the pick point; PickupItem hides them in any case.
            pickedItem.transform.localPosition = Vector3.zero;
        }
        else
        {
            // Stops earlier tweens without completing them. Then it slides and turns the item to
            // the pick point's local origin over itemPickAnimTime, 0.25 s by default.
            itemPlaceTween.Kill(false);
            itemPickTween.Kill(false);
            itemPickRotateTween.Kill();
            itemPickTween = pickedItem.transform.DOLocalMove(Vector3.zero, itemPickAnimTime);
            itemPickRotateTween = pickedItem.transform.DOLocalRotate(Vector3.zero, itemPickAnimTime);
        }

    }
    /// <summary>
    /// Ends a hold. It unhooks the cup fill overlay from the item's container, hides that overlay
    /// and the dummy preview, and clears pickedItem. It neither reparents the item nor clears
    /// currentGhost, so callers handle those.
    /// </summary>
    public void ResetPickItem()
    {
        if (pickedItem)
        {
            // Hand machines go through their machineContainer; other items are handled only if
            // they carry a Container.
            if (pickedItem.GetComponent<Container>() || pickedItem._type == interactableType.HandMachine)
            {
                Container container;
                if (pickedItem._type == interactableType.HandMachine) container = pickedItem.GetComponent<BaseHandMachine>().machineContainer;
                else container = pickedItem.GetComponent<Container>();
                container.OnContainerUpdated -= MainSystemController.MainController._gameUIController._OverlayController.UpdateCupFillOverlay;
            }
        }

        MainSystemController.MainController._gameUIController._OverlayController.DisableCupFillOverlay();
        dummyPlaceObject.gameObject.SetActive(false);
        pickedItem = null;
    }

    /// <summary>
    /// Starts a hold only when hands are empty; an item passed while another is held is ignored.
    /// </summary>
    public void PickupItem(InteractableItem item)
    {
        if (!GetPickedItem())
        {
            // ToggleRigidbody and SetLayer are called again with the opposite flags when the item
            // is released.
            item.ToggleRigidbody(true);
            item.setInteractable(false);
            item.SetLayer(false);

            // Parents the item to the right hand, the default side.
            SetPickedItem(item);

            // The overlay gets the hand machine's machineContainer or the item's own Container,
            // which matches what ResetPickItem later unhooks.
            if (item._type == interactableType.HandMachine)
            {
                MainSystemController.MainController._gameUIController._OverlayController.EnableCupFillOverlay(item.GetComponent<BaseHandMachine>().machineContainer);
            }
            else
            {
                MainSystemController.MainController._gameUIController._OverlayController.EnableCupFillOverlay(item.GetComponent<Container>());
            }

            if (GetPickedItem().isBuildItem)
            {
                MainSystemController.MainController._gameUIController._OverlayController.EnableBuildOverlay();
                // Build items get a new ghost at their current position while the real item is
                // hidden. PlaceItem destroys that ghost when it places or stores the item.
                currentGhost = Instantiate(item.ghostData.ghostPrefab, item.transform.position, Quaternion.identity).GetComponent<BuildingGhost>();
                GetPickedItem().gameObject.SetActive(false);
            }
            else
            {
                // Other items reuse dummyPlaceObject. Its BoxCollider takes the item's center and
                // size, so the preview's collider matches the item's footprint.
                currentGhost = dummyPlaceObject;
                currentGhost.gameObject.SetActive(true);
                if (item.gameObject.GetComponent<BoxCollider>())
                {
                    currentGhost.GetComponent<BoxCollider>().center = item.GetComponent<BoxCollider>().center;
                    currentGhost.GetComponent<BoxCollider>().size = item.GetComponent<BoxCollider>().size;
                }
            }

            // After the main tutorial, the first storable pick of anything but a KnockBox shows
            // the inventory tutorial once per scene. The once-only rule is kept by a PlayerPrefs
            // flag whose key includes the scene name.
            if (MainSystemController.MainController.cafeController.isTutorialCompleted)
            {
                if (GetPickedItem().correspodingItem)
                {
                    if (GetPickedItem().correspodingItem.isStorable)
                    {
                        if (PlayerPrefs.GetInt(("inventoryTutorialTrigged_" + SceneManager.GetActiveScene().name)) == 0 && GetPickedItem().correspodingItem.itemtype != interactableType.KnockBox)
                        {
                            MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("inventory_tutorial");
                            PlayerPrefs.SetInt("inventoryTutorialTrigged_" + SceneManager.GetActiveScene().name, 1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Releases the held item where it is. It restores the physics and layer flags, unparents the
    /// item upright, hides the preview and then calls destroyRoomObject on the item. pickedItem is
    /// left set; if the item still exists, the next PlaceItem run finds no ghost and resets the
    /// hold.
    /// </summary>
    public void DePlaceItem()
    {
        if (pickedItem)
        {
            pickedItem.canPickedUp = true;

            pickedItem.ToggleRigidbody(false);

            MainSystemController.MainController._gameUIController._OverlayController.DisableCupFillOverlay();

            Vector3 t = pickedItem.transform.localScale;
            // Uses the same scale-keeping unparent as SetPickedItem.
            pickedItem.transform.SetParent(null, true);
            pickedItem.transform.localScale = t;
            pickedItem.transform.rotation = Quaternion.identity;

            itemPickTween.Kill(false);
            itemPlaceTween.Kill(false);
            itemPickRotateTween.Kill();
            pickedItem.SetLayer(true);

            // Moving the dummy back to the origin and hiding it keeps it out of the next placement
            // test until PickupItem reuses it.
            dummyPlaceObject.transform.position = Vector3.zero;
            dummyPlaceObject.gameObject.SetActive(false);
            currentGhost = null;

            if (pickedItem)
            {
                if (pickedItem.GetComponent<Container>() || pickedItem._type == interactableType.HandMachine)
                {
                    Container container;
                    if (pickedItem._type == interactableType.HandMachine) container = pickedItem.GetComponent<BaseHandMachine>().machineContainer;
                    else container = pickedItem.GetComponent<Container>();
                    container.OnContainerUpdated -= MainSystemController.MainController._gameUIController._OverlayController.UpdateCupFillOverlay;
                }
            }
            if (pickedItem.GetComponent<InteractableItem>() != null)
            {
                pickedItem.GetComponent<InteractableItem>().destroyRoomObject();
            }
        }
    }
    /// <summary>
    /// Called every frame from Update while an item is held. A valid spot needs no overlap at the
    /// ghost, canPlaceItem from the last raycast, and interaction mode off; pressing Interaction
    /// then places the item. ESC stores a storable item in the inventory. Without a ghost, the item
    /// is released toward the world origin.
    /// </summary>
    public void PlaceItem()
    {
        if (pickedItem && currentGhost)
        {
            if (!currentGhost.CollidingWithObjects() && canPlaceItem && !MainSystemController.MainController.utilityController._isInteractionModeActive)
            {
                // CanPlace and CannotPlace give the ghost the verdict for this frame.
                currentGhost.CanPlace();
                // The press counts only when no radial menu, marker mode, inventory, popup or fill
                // panel is active.
                if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").WasPressedThisFrame()
                    && !MainSystemController.MainController.utilityController._isRadialMenuActive
                    && !MainSystemController.MainController.utilityController._isMarkerModeActive
                    && !MainSystemController.MainController.utilityController.isInventoryOpen
                    && !MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen
                    && !MainSystemController.MainController.utilityController.isAchievementsPopupOpen
                    && !MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen
                    && !MainSystemController.MainController.utilityController.isSleepSavePopupOpen
                    && !MainSystemController.MainController.utilityController.isShelfPopupOpen
                    && !MainSystemController.MainController.utilityController.isOverlayUIFillPanel)
                {
                    pickedItem.canPickedUp = true;

                    pickedItem.ToggleRigidbody(false);

                    MainSystemController.MainController._gameUIController._OverlayController.DisableCupFillOverlay();

                    if (pickedItem.isBuildItem)
                    {
                        MainSystemController.MainController._gameUIController._OverlayController.DisableBuildOverlay();
                        // Spawns the real object by prefab name at the ghost's position and
                        // rotation; the held build item itself is then destroyed.
                        MainSystemController.MainController.spawnManager.spawnObject(pickedItem.ghostData.spawnPrefab.name, null, currentGhost.transform.position, currentGhost.transform.rotation);

                        //Entegrasyon Noktası
                        string itemName = pickedItem.ghostData.spawnPrefab.name;
                        // Placing certain machines shows their tutorial once per scene. The name
                        // checks run in this order and the first match wins: a name containing
                        // both Shaker and Blender triggers only the shaker tutorial. Kettles and
                        // Turkish coffee pots share one flag.
                        if (itemName.Contains("Espresso_Lvl"))
                        {
                            if (PlayerPrefs.GetInt(("Tutorial_Espresso_Lvl_" + SceneManager.GetActiveScene().name)) == 0)
                            {
                                MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("espressomachines_tutorial");
                                PlayerPrefs.SetInt("Tutorial_Espresso_Lvl_" + SceneManager.GetActiveScene().name, 1);
                            }
                        }
                        else if (itemName.Contains("Grinder_lvl"))
                        {
                            if (PlayerPrefs.GetInt(("Tutorial_Grinder_lvl_" + SceneManager.GetActiveScene().name)) == 0)
                            {
                                MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("grinder_tutorial");
                                PlayerPrefs.SetInt("Tutorial_Grinder_lvl_" + SceneManager.GetActiveScene().name, 1);
                            }
                        }
                        else if (itemName.Contains("Filter_Coffee_Machine"))
                        {
                            if (PlayerPrefs.GetInt(("Tutorial_Filter_Coffee_Machine_" + SceneManager.GetActiveScene().name)) == 0)
                            {
                                MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("filtercoffeemachines_tutorial");
                                PlayerPrefs.SetInt("Tutorial_Filter_Coffee_Machine_" + SceneManager.GetActiveScene().name, 1);
                            }
                        }
                        else if (itemName.Contains("Milk_FrothersLvl"))
                        {
                            if (PlayerPrefs.GetInt(("Tutorial_Milk_FrothersLvl_" + SceneManager.GetActiveScene().name)) == 0)
                            {
                                MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("milkfrother_tutorial");
                                PlayerPrefs.SetInt("Tutorial_Milk_FrothersLvl_" + SceneManager.GetActiveScene().name, 1);
                            }
                        }
                        else if (itemName.Contains("Kettle_") || itemName.Contains("TurkishCoffeePot_lv"))
                        {
                            if (PlayerPrefs.GetInt(("Tutorial_Kettle__" + SceneManager.GetActiveScene().name)) == 0)
                            {
                                MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("kettle_tutorial");
                                PlayerPrefs.SetInt("Tutorial_Kettle__" + SceneManager.GetActiveScene().name, 1);
                            }
                        }
                        else if (itemName.Contains("IceMaker_lvl"))
                        {
                            if (PlayerPrefs.GetInt(("Tutorial_IceMaker_lvl_" + SceneManager.GetActiveScene().name)) == 0)
                            {
                                MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("icemaker_tutorial");
                                PlayerPrefs.SetInt("Tutorial_IceMaker_lvl_" + SceneManager.GetActiveScene().name, 1);
                            }
                        }
                        else if (itemName.Contains("Shaker"))
                        {
                            if (PlayerPrefs.GetInt(("Tutorial_Shaker_" + SceneManager.GetActiveScene().name)) == 0)
                            {
                                MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("shaker_tutorial");
                                PlayerPrefs.SetInt("Tutorial_Shaker_" + SceneManager.GetActiveScene().name, 1);
                            }
                        }
                        else if (itemName.Contains("Blender"))
                        {
                            if (PlayerPrefs.GetInt(("Tutorial_Blender_" + SceneManager.GetActiveScene().name)) == 0)
                            {
                                MainSystemController.MainController._gameUIController._TutorialController.triggerTutorial("blender_tutorial");
                                PlayerPrefs.SetInt("Tutorial_Blender_" + SceneManager.GetActiveScene().name, 1);
                            }
                        }

                        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PlaceItem");
                        // This event fires for every build item placed, whatever its name.
                        CustomEventSystem.TriggerCustomEvent("cargo_box_delivered");

                        // The ghost is destroyed first; DestroyPickedItem then destroys the held
                        // object and resets the hold.
                        Destroy(currentGhost.gameObject);
                        DestroyPickedItem();
                    }
                    else
                    {
                        // Non-build items are unparented and tweened in world space to the ghost's
                        // position over itemPickAnimTime. Their rotation is left as it was.
                        Vector3 t = pickedItem.transform.localScale;
                        pickedItem.transform.SetParent(null, true);
                        pickedItem.transform.localScale = t;


                        itemPickTween.Kill(false);
                        itemPlaceTween.Kill(false);
                        itemPickRotateTween.Kill();
                        itemPlaceTween = pickedItem.transform.DOMove(currentGhost.transform.position, itemPickAnimTime);
                        pickedItem.SetLayer(true);

                        MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("PlaceItem");

                        dummyPlaceObject.transform.position = Vector3.zero;
                        dummyPlaceObject.gameObject.SetActive(false);
                        currentGhost = null;

                    }

                    // For build items DestroyPickedItem has already reset the hold, so with
                    // pickedItem null this second call only hides the overlay and the dummy again.
                    ResetPickItem();
                    MainSystemController.MainController.interactionController.ClickInteractionAllower();
                }

            }
            else
            {
                // Refused presses give feedback only for build items: a toast and the displacement
                // sound. This check also waits for interaction mode and the tablet to be off.
                currentGhost.CannotPlace();
                if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").WasPressedThisFrame()
                     && !MainSystemController.MainController.utilityController._isRadialMenuActive
                     && !MainSystemController.MainController.utilityController._isMarkerModeActive
                     && !MainSystemController.MainController.utilityController.isInventoryOpen
                     && !MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen
                     && !MainSystemController.MainController.utilityController.isAchievementsPopupOpen
                     && !MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen
                     && !MainSystemController.MainController.utilityController.isSleepSavePopupOpen
                     && !MainSystemController.MainController.utilityController.isShelfPopupOpen
                     && !MainSystemController.MainController.utilityController._isInteractionModeActive
                     && !MainSystemController.MainController.utilityController.isOverlayUIFillPanel
                     && !MainSystemController.MainController.utilityController.isTabletEnable)
                {
                    if (pickedItem.isBuildItem)
                    {
                        // r is the last raycast hit. A hit at 7 units gives ItsTooFar, and one at
                        // 3 gives CannotBePlacedHere.
                        if (r.distance > maxDropDistance)
                        {
                            ToastMessageSystem.SendInfoWithTranslation("UI Text", "ItsTooFar", 1, false);
                            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound");
                        }
                        else
                        {
                            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CannotBePlacedHere", 1, false);
                            MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound");
                        }
                    }
                }



            }

            // ESC is checked after the placement branch in the same call. It acts only for items
            // linked to a storable correspodingItem, and not while interaction mode or any listed
            // popup is open.
            if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("ESC").WasPressedThisFrame()
                && !MainSystemController.MainController.utilityController._isRadialMenuActive
                && !MainSystemController.MainController.utilityController._isMarkerModeActive
                && !MainSystemController.MainController.utilityController.isInventoryOpen
                && !MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen
                && !MainSystemController.MainController.utilityController.isAchievementsPopupOpen
                && !MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen
                && !MainSystemController.MainController.utilityController.isSleepSavePopupOpen
                && !MainSystemController.MainController.utilityController.isShelfPopupOpen
                && !MainSystemController.MainController.utilityController._isInteractionModeActive
                && pickedItem.correspodingItem != null
                 && pickedItem.correspodingItem.isStorable
                )
            {
                // Adds one unit of the linked item to the inventory before the scene object is
                // removed.
                MainSystemController.MainController._inventoryManager.increaseItemCount(pickedItem.correspodingItem, 1, false);
                lastObjectAddedInventoryTime = Time.time;

                // For build items the ghost and the item are destroyed, but pickedItem is not
                // cleared here. Once the ghost is gone, a later PlaceItem run takes the no-ghost
                // branch if the item still exists.
                if (pickedItem.isBuildItem)
                {
                    MainSystemController.MainController._gameUIController._OverlayController.DisableBuildOverlay();
                    Destroy(currentGhost.gameObject);
                    pickedItem.destroyRoomObject();
                }
                else
                {
                    pickedItem.destroyRoomObject();
                    // Non-build items give up the shared preview, and the hold is reset at once.
                    dummyPlaceObject.transform.position = Vector3.zero;
                    dummyPlaceObject.gameObject.SetActive(false);
                    currentGhost = null;
                    ResetPickItem();
                }
            }
        }
        else if (pickedItem && !currentGhost)
        {
            // Reached when an item is held with no ghost, as after DePlaceItem or
            // PlaceItemAnimation. The item is unparented upright, tweened toward the world origin
            // over itemPickAnimTime, and the hold is reset.
            Vector3 t = pickedItem.transform.localScale;
            pickedItem.transform.SetParent(null, true);
            pickedItem.transform.localScale = t;
            pickedItem.transform.rotation = Quaternion.identity;
            pickedItem.transform.DOMove(Vector3.zero, itemPickAnimTime);

            dummyPlaceObject.transform.position = Vector3.zero;
            dummyPlaceObject.gameObject.SetActive(false);
            currentGhost = null;
            ResetPickItem();
        }
    }

    /// <summary>
    /// Releases the held item as DePlaceItem does, but without unhooking its container or
    /// destroying it, and also destroys CurrentTrash if one is set. pickedItem stays set until the
    /// next PlaceItem run finds no ghost.
    /// </summary>
    public void PlaceItemAnimation(Transform target)
    {
        if (pickedItem)
        {
            pickedItem.canPickedUp = true;

            pickedItem.ToggleRigidbody(false);

            MainSystemController.MainController._gameUIController._OverlayController.DisableCupFillOverlay();
            print("Item DePlaceing.");
            Vector3 t = pickedItem.transform.localScale;
            pickedItem.transform.SetParent(null, true);
            pickedItem.transform.localScale = t;
            pickedItem.transform.rotation = Quaternion.identity;


            // Kills all three tweens, so the item stops gliding toward a pick point or placement
            // spot at the moment it is let go.
            itemPickTween.Kill(false);
            itemPlaceTween.Kill(false);
            itemPickRotateTween.Kill();
            pickedItem.SetLayer(true);

            dummyPlaceObject.transform.position = Vector3.zero;
            dummyPlaceObject.gameObject.SetActive(false);
            currentGhost = null;

            if (CurrentTrash)
            {
                Destroy(CurrentTrash.gameObject);
                CurrentTrash = null;
            }
        }
    }

    /// <summary>
    /// Needs a held item, because destroyRoomObject is called on GetPickedItem() without a null
    /// check. The hold is then reset.
    /// </summary>
    public void DestroyPickedItem()
    {
        GetPickedItem().destroyRoomObject();
        ResetPickItem();
    }
}
