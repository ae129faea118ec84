/*
 * Drives the in-game overlay UI: a hover panel for the item under the cursor, a layered fill
 * overview for a single cup or container, a two-container transfer panel, a build-mode panel, and
 * the swap between keyboard and gamepad prompts. Every visible label comes from the localization
 * string tables "UI Text" and "Items". Each lookup is applied at once if its async operation has
 * already finished, and otherwise from its Completed callback. Fill layers are drawn by pooled
 * slider objects; a pool grows by cloning its first element, so each pool needs one element to
 * start with. The cup overview keeps one container subscribed in subscribedCup, and each Enable
 * method has a matching Disable method that undoes its locks and flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using TMPro;
using System;

public class UIOverlayController : MonoBehaviour
{
    /// <summary>
    /// Inspector-assigned references for the hover panel and its action prompts. EnableItemOverlay
    /// turns these on one by one, and DisableItemOverlay hides them again before each refresh.
    /// </summary>
    [Header("Overlay Options")]
    public GameObject overlayItem;
    /// <summary>
    /// Panel that holds contentText. It lists a container's fills, a customer's order, or an
    /// "Empty" or "Thinking" message.
    /// </summary>
    public GameObject contentItem;
    public GameObject interactionItem;
    public GameObject detailBar;
    public TMP_Text machineStatus;
    public TMP_Text itemName;
    public TMP_Text temperature;
    public TMP_Text amount;
    public TMP_Text contentTitle;
    public TMP_Text contentText;
    public GameObject buttonBar;
    public GameObject interactButton;
    public GameObject pickButton;
    /// <summary>
    /// Extra pick-up prompt. EnableItemOverlay shows it only for items whose itemPickTime is at
    /// least 0.249.
    /// </summary>
    public GameObject pickShiftButton;
    public Image pickUpUIFilledBar;
    public GameObject useButton;
    public GameObject broomButton;
    public GameObject fillButton;
    public GameObject fillNotPossibleButton;
    public GameObject grindButton;
    public GameObject frothButton;
    public GameObject shakeButton;
    public GameObject frothButtonEspressoMachineButton;
    public GameObject heatButtonEspressoMachineButton;
    public GameObject dismissCustomerButton;
    public GameObject spaceBarCupNameWritingButton;
    public GameObject spaceBarBackCupNameWritingButton;
    public GameObject spaceBarBackCupRotateButton;
    public GameObject cleanButton;
    public GameObject e_InteractEscButton;
    public GameObject pressE_InteractInfoText;
    public GameObject pressE_Text;
    /// <summary>
    /// Hold-to-interact slider. Only DisableItemOverlay uses it in this class, to hide it.
    /// </summary>
    public Slider e_InteractSlider;
    public GameObject chairGetUpButton;
    public GameObject dontForgetToSaveGame;
    // Cup Overview
    public GameObject cupItem;
    public GameObject fillPrefab;
    /// <summary>
    /// Slider pool for the cup overview, parented under cupOverviewFillParent. Index i draws fill
    /// layer i, and element 0 is the template that new entries are cloned from.
    /// </summary>
    public List<GameObject> fillSliderList;
    public Transform cupOverviewFillParent;
    public TMP_Text cupNameText;
    public TMP_Text temperatureText;
    public TMP_Text amountText;
    // Cup Transfer Overlay
    public GameObject transferOverlayObject;
    public TMP_Text pickedContainerNameText;
    public TMP_Text pickedAmountText;
    public TMP_Text pickedTemperatureText;
    public Image pickedCupImage;
    /// <summary>
    /// Slider pool for the picked container in the transfer overlay. It grows from element 0 the
    /// same way as fillSliderList.
    /// </summary>
    public List<GameObject> pickedCupFillList;
    public Transform pickedCupFillParent;
    public TMP_Text targetContainerNameText;
    public TMP_Text targetAmountText;
    public TMP_Text targetTemperatureText;
    public Image targetCupImage;
    /// <summary>
    /// Slider pool for the target container. Entries at odd indices get flipped the first time they
    /// are used.
    /// </summary>
    public List<GameObject> targetCupFillList;
    public Transform targetCupFillParent;
    //Sprite Arrays
    public Image cupImage;
    /// <summary>
    /// Background sprites looked up by container type in GetCupTypeSprite. Indices 0 to 20 are
    /// read, so every mapped type needs 21 entries.
    /// </summary>
    public Sprite[] sliderBGImages;
    /// <summary>
    /// Fill sprites, kept parallel to sliderBGImages. GetCupFillSprite uses the same index for each
    /// container type.
    /// </summary>
    public Sprite[] sliderFillImages;
    public GameObject buildOverlay;
    /// <summary>
    /// Prompt objects shown for keyboard and mouse. KeybindingsUIUpdate toggles them against
    /// gamepadControls.
    /// </summary>
    public GameObject[] keyboardControls;
    public GameObject[] gamepadControls;
    /// <summary>
    /// Fallback machine status labels. Start replaces them with localized text once each lookup
    /// finishes.
    /// </summary>
    private string idleText = "Idle";
    private string workingText = "Working";
    /// <summary>
    /// The container whose OnContainerUpdated event currently calls UpdateCupFillOverlay. It is
    /// null when the cup overview is closed, and switching cups moves the subscription so only one
    /// container drives the overlay.
    /// </summary>
    private Container subscribedCup;
    /// <summary>
    /// Loads three labels at startup. If an operation has already finished, its result is written
    /// right away; otherwise the same write is deferred to Completed, so the fallback text stays
    /// visible until then.
    /// </summary>
    void Start()
    {
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Content");
        if (nameOp.IsDone)
            contentTitle.text = nameOp.Result + ":";
        else nameOp.Completed += (o) => { contentTitle.text = nameOp.Result + ":"; };
        var nameOp2 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "machine_idle");
        if (nameOp2.IsDone)
            idleText = nameOp2.Result;
        else nameOp2.Completed += (o) => { idleText = nameOp2.Result; };
        var nameOp3 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "machine_working");
        if (nameOp3.IsDone)
            workingText = nameOp3.Result;
        else nameOp3.Completed += (o) => { workingText = nameOp3.Result; };
    }
    /// <summary>
    /// Opens the transfer panel for a pouring source and a destination. It stops the player and
    /// camera, fills each container's slider stack and labels, then sets the overlay flag and shows
    /// the panel. DisableTransferOverlay undoes the locks and the flag.
    /// </summary>
    public void EnableCupTransferOverlay(Container pickedCupContainer, Container targetCupContainer) 
    {
        // Both locks must be undone, which DisableTransferOverlay does when the panel is closed by
        // ESC or by another caller.
        MainSystemController.MainController._MouseLook.LockPlayerMovement(true);
        MainSystemController.MainController._MouseLook.LockCameraStatic(true);
        pickedCupImage.sprite = GetCupTypeSprite(pickedCupContainer._containerType);
        targetCupImage.sprite = GetCupTypeSprite(targetCupContainer._containerType);
        // Running totals for each stack. Each slider shows the sum of its own layer and all layers
        // below it. For example, fills of 30 and 50 in a 200 capacity container give slider values
        // 30 and 80.
        float totalFillAmount = 0;
        float targetTotalFillAmount = 0;
        // Hide every pooled slider first. Only as many as the container has fills are turned back
        // on, so layers left over from a previous container disappear.
        foreach (GameObject item in pickedCupFillList)
            item.SetActive(false);
        foreach (GameObject item in targetCupFillList)
            item.SetActive(false);
        // An infinite-fill container gets no layers. Its amount text is also left empty further
        // down.
        if (!pickedCupContainer.isInfiniteFill)
        {
            for (int i = 0; i < pickedCupContainer.fillList.Count; i++)
            {
                // The pool is too short for this fill, so clone element 0 at its position and
                // rotation under the stack's parent. The new object takes index i.
                if ((pickedCupFillList.Count <= i))
                    pickedCupFillList.Add(Instantiate(pickedCupFillList[0], pickedCupFillList[0].transform.position,
                        pickedCupFillList[0].transform.rotation, pickedCupFillParent));
                pickedCupFillList[i].SetActive(true);
                FillSlider sliderScript = pickedCupFillList[i].GetComponent<FillSlider>();
                sliderScript.SetImage(GetCupTypeSprite(pickedCupContainer._containerType), GetCupFillSprite(pickedCupContainer._containerType));
                var name = "";
                // Keep this fill entry so that a late name callback formats its amount from the
                // same entry.
                var locale = pickedCupContainer.fillList[i];
                var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", pickedCupContainer.fillList[i].GetFillInventoryItem().getName());
                if (nameOp.IsDone)
                {
                    name = nameOp.Result;  
                    // Amounts are clamped to at least 0.1 and shown with one decimal. For example,
                    // 0.04 prints "0.1" and 12.345 prints "12.3", followed by the container's
                    // fillType.
                    sliderScript.contentText.text = name + " " + Mathf.Clamp(locale.GetFillAmount(), 0.1f, 99999f).ToString("F1") + " " + pickedCupContainer.fillType; 
                }
                else nameOp.Completed += (o) => { name = nameOp.Result; sliderScript.contentText.text = name + " " + Mathf.Clamp(locale.GetFillAmount(), 0.1f, 99999f).ToString("F1") + " " + pickedCupContainer.fillType;  };
                sliderScript.SetSliderMaxValue(pickedCupContainer.cupCapacity);
                totalFillAmount += pickedCupContainer.fillList[i].GetFillAmount();
                sliderScript.SetImageColor(pickedCupContainer.fillList[i].GetFillInventoryItem().fillColor);
                // Setting the cumulative total makes each bar reach the top of its layer.
                sliderScript.SetSliderValue(totalFillAmount);
                // Moving each newer, taller bar to the front of the sibling order draws it behind
                // the earlier, shorter ones, because Unity UI renders earlier siblings first.
                // Every layer stays visible as a band.
                sliderScript.transform.SetAsFirstSibling();
            }
        }
        if (!targetCupContainer.isInfiniteFill)
        {
            for (int y = 0; y < targetCupContainer.fillList.Count; y++)
            {
                if ((targetCupFillList.Count <= y))
                    targetCupFillList.Add(Instantiate(targetCupFillList[0], targetCupFillList[0].transform.position,
                        targetCupFillList[0].transform.rotation, targetCupFillParent));
                targetCupFillList[y].SetActive(true);
                FillSlider sliderScript = targetCupFillList[y].GetComponent<FillSlider>();
                sliderScript.SetImage(GetCupTypeSprite(targetCupContainer._containerType), GetCupFillSprite(targetCupContainer._containerType));
                var name = "";
                var locale = targetCupContainer.fillList[y];
                var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", targetCupContainer.fillList[y].GetFillInventoryItem().getName());
                if (nameOp.IsDone)
                {
                    name = nameOp.Result;  
                    sliderScript.contentText.text = name + " " + Mathf.Clamp(locale.GetFillAmount(), 0.1f, 99999f).ToString("F1") + " " + targetCupContainer.fillType; 
                }
                else nameOp.Completed += (o) => { name = nameOp.Result; sliderScript.contentText.text = name + " " + Mathf.Clamp(locale.GetFillAmount(), 0.1f, 99999f).ToString("F1") + " " + targetCupContainer.fillType;  };
               
                // Target layers at odd indices are mirrored. Pooled objects keep their index, so
                // the flip is applied once and left in place.
                if ((y % 2 == 1) && !sliderScript.fillUIFlipped)
                    sliderScript.SetFlip(true);
                sliderScript.SetSliderMaxValue(targetCupContainer.cupCapacity);
                targetTotalFillAmount += targetCupContainer.fillList[y].GetFillAmount();
                sliderScript.SetImageColor(targetCupContainer.fillList[y].GetFillInventoryItem().fillColor);
                sliderScript.SetSliderValue(targetTotalFillAmount);
                sliderScript.transform.SetAsFirstSibling();
            }
        }
        // Amount line in the form total / capacity. For example, 45.25 in 250 gives "45.3 / 250 "
        // followed by fillType. The clamp makes an empty container read 0.1, and infinite-fill
        // containers get an empty string.
        pickedAmountText.text = pickedCupContainer.isInfiniteFill ? "" : Mathf.Clamp(pickedCupContainer.GetCupTotalAmount(), 0.1f, 99999f).ToString("F1") + " / " + pickedCupContainer.cupCapacity.ToString("F0") + " " + pickedCupContainer.fillType;
        targetAmountText.text = targetCupContainer.isInfiniteFill ? "" : Mathf.Clamp(targetCupContainer.GetCupTotalAmount(), 0.1f, 99999f).ToString("F1") + " / " + targetCupContainer.cupCapacity.ToString("F0") + " " + targetCupContainer.fillType;

        // The name comes from the localized corresponding item if there is one, then from
        // MouseoverInfo, otherwise it is blank.
        if (pickedCupContainer.correspodingItem)
            {
                var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", pickedCupContainer.correspodingItem.getName());
                if (nameOp.IsDone)
                    pickedContainerNameText.text = nameOp.Result;
                else nameOp.Completed += (o) => { pickedContainerNameText.text = nameOp.Result; };
            }
            else if(pickedCupContainer.GetComponent<MouseoverInfo>())
            {
                pickedContainerNameText.text = pickedCupContainer.GetComponent<MouseoverInfo>().GetName();
            }
            else
            {
                pickedContainerNameText.text = "";
            }   

        // Temperature appears only for temperature-sensitive containers, rounded to whole degrees.
        if (pickedCupContainer.isTempSensitive)
        {
            pickedTemperatureText.gameObject.SetActive(true);
            pickedTemperatureText.text = pickedCupContainer.GetCupTemperature().ToString("F0") + " °C" ;
        }
        else
        {
            pickedTemperatureText.gameObject.SetActive(false);
        }

        if (targetCupContainer.correspodingItem)
        {
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", targetCupContainer.correspodingItem.getName());
            if (nameOp.IsDone)
                targetContainerNameText.text = nameOp.Result;
            else nameOp.Completed += (o) => { targetContainerNameText.text = nameOp.Result; };
            
        }
            else if(targetCupContainer.GetComponent<MouseoverInfo>())
            {
                targetContainerNameText.text = targetCupContainer.GetComponent<MouseoverInfo>().GetName();
            }
            else
            {
                targetContainerNameText.text = "";
            }

        if (targetCupContainer.isTempSensitive)
        {
            targetTemperatureText.gameObject.SetActive(true);
            targetTemperatureText.text = targetCupContainer.GetCupTemperature().ToString("F0") + " °C";
        } 
        else
        {
            targetTemperatureText.gameObject.SetActive(false);
        }
        // This flag tells utilityController that the fill panel is open. DisableTransferOverlay
        // clears it.
        MainSystemController.MainController.utilityController.isOverlayUIFillPanel =  true;
        transferOverlayObject.SetActive(true);
    }

    /// <summary>
    /// While the transfer panel is active in the hierarchy, a press of the "ESC" input action
    /// closes it. activeInHierarchy is false if a parent is hidden, so ESC is ignored then.
    /// </summary>
    void Update()
    {
        if (transferOverlayObject.activeInHierarchy && MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("ESC").WasPressedThisFrame())
        {
            print("R Force Close");
            DisableTransferOverlay();
        }
    }

    /// <summary>
    /// The control scheme names must match exactly. Any other string leaves both prompt sets as
    /// they are.
    /// </summary>
    public void KeybindingsUIUpdate(string currentType)
    {
        if (currentType == "Keyboard&Mouse")
        {
            for (int i = 0; i < gamepadControls.Length; i++)
            {
                gamepadControls[i].SetActive(false);
            }
            for (int i = 0; i < keyboardControls.Length; i++)
            {
                keyboardControls[i].SetActive(true);
            }
        }
        else if (currentType == "Gamepad")
        {
            for (int i = 0; i < gamepadControls.Length; i++)
            {
                gamepadControls[i].SetActive(true);
            }
            for (int i = 0; i < keyboardControls.Length; i++)
            {
                keyboardControls[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Reverses EnableCupTransferOverlay. It also sets the fill sound's fast-fill value to 1 and
    /// turns the fill sound off, so no pour sound carries on after the panel closes.
    /// </summary>
    public void DisableTransferOverlay() {
        MainSystemController.MainController._MouseLook.LockPlayerMovement(false);
        MainSystemController.MainController._MouseLook.LockCameraStatic(false);
        MainSystemController.MainController._animationController._FillSoundController.SetFastFill(1);
        MainSystemController.MainController._animationController._FillSoundController.fillSoundEnabled = false;
        MainSystemController.MainController.utilityController.isOverlayUIFillPanel =  false;
        transferOverlayObject.SetActive(false);
    }

    public void UpdateTransferOverlay(InteractableItem pickedCup, InteractableItem targetCup)
    {
    }

    /// <summary>
    /// Rebuilds the hover panel for one item. It always starts from DisableItemOverlay, so prompts
    /// from the previous target never remain. Each section then turns on only what applies to this
    /// item's type and flags.
    /// </summary>
    public void EnableItemOverlay(InteractableItem item)
    {
        DisableItemOverlay();
        // While the player sits, the panel stays hidden after the reset.
        if (MainSystemController.MainController.utilityController.isPlayerSitting)
            return;
        overlayItem.SetActive(true);

        // Activate overlay buttons based on features of detected item
        if (item.isInteractable)
        {
            interactButton.SetActive(true);
        }
        // The pick prompt appears only when the player's hands are empty, which is when
        // GetPickedItem returns nothing.
        if (item.canPickedUp && !MainSystemController.MainController.pickupManager.GetPickedItem())
        {
            pickButton.SetActive(true);
            // For example, an itemPickTime of 0.25 shows the shift prompt and 0.2 hides it.
            if (item.itemPickTime >= 0.249f)
                pickShiftButton.SetActive(true);
            else
                pickShiftButton.SetActive(false);
        }
        // The broom prompt needs both an active broom and a DirtItem whose dirtType is broom.
        // Every other case hides it explicitly.
        if(MainSystemController.MainController.utilityController._isBroomActive)
        {
            if (item != null && item.GetComponent<DirtItem>() != null && item.GetComponent<DirtItem>().dirtType == DirtType.broom)
                broomButton.SetActive(true);
            else
                broomButton.SetActive(false);
        }
        else
        {
            broomButton.SetActive(false);
        }

        // Containers, cups and hand machines get the amount, fill-action and content sections.
        if (item._type == interactableType.container || item._type == interactableType.HandMachine || item._type == interactableType.cup)
        {
            Container selectedCup;
            // A hand machine reports the Container it holds in machineContainer, not a Container
            // on itself.
            if (item.GetComponent<BaseHandMachine>())
                selectedCup = item.GetComponent<BaseHandMachine>().machineContainer;
            else
                selectedCup = item.GetComponent<Container>();

            // Temperature is shown only for a temperature-sensitive container that has at least
            // one fill. Otherwise it stays hidden from the reset.
            if (selectedCup && selectedCup.fillList.Count > 0 && selectedCup.isTempSensitive)
            {
                temperature.text = selectedCup.GetCupTemperature().ToString("F0") + " °C";
                temperature.gameObject.SetActive(true);
            }
            // The conditional covers the whole concatenation. An infinite-fill container shows an
            // empty string, and an empty one shows "0 / 250 " plus fillType for a capacity of 250.
            amount.text = selectedCup.isInfiniteFill ? "" : (selectedCup.IsCupEmpty() ? "0" : Mathf.Clamp(selectedCup.GetCupTotalAmount(), 0.1f, 99999f).ToString("F1"))
            + " / " + selectedCup.cupCapacity.ToString("F0") + " " + selectedCup.fillType;
            detailBar.SetActive(true);

            (Container pickedCup, Container targetCup, bool valid) = MainSystemController.MainController.interactionController.CanTransfer(
                MainSystemController.MainController.pickupManager.GetPickedItem(),
                item
            );

            // Fill prompts are considered only when the transfer is valid and the held container
            // has something in it. Otherwise both prompts stay hidden.
            if(valid && pickedCup.fillList.Count > 0)
            {
                // Only the top layer, the last element of fillList, is checked against the target.
                // A full target or an unaccepted item shows the not-possible prompt instead.
                if(targetCup.CanBeFilledWith(pickedCup.fillList[pickedCup.fillList.Count - 1].GetFillInventoryItem()) && !targetCup.IsCupFull()){
                    fillButton.SetActive(true);
                    fillNotPossibleButton.SetActive(false);
                }
                else
                {
                    fillButton.SetActive(false);
                    fillNotPossibleButton.SetActive(true);
                }
            }
            // Counts the lines written so far, so the first line gets no leading newline. Lines
            // whose names arrive late are appended in the order their callbacks finish.
            int localIndex = 0;
            if (selectedCup.fillList.Count > 0)
            {
                contentItem.SetActive(true);
                contentText.gameObject.SetActive(true);
                contentText.text = "";
                // Each fill becomes one line of the form "- name amount fillType". The amount is
                // clamped to at least 0.1 with one decimal.
                foreach (CupFill fill in selectedCup.fillList)
                {
                    {
                        var name = "";
                        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", fill.GetFillInventoryItem().getName());
                        if (nameOp.IsDone)
                        {
                            name = nameOp.Result;
                            if(localIndex == 0)
                                contentText.text += "- " + name + " " + Mathf.Clamp(fill.GetFillAmount(), 0.1f, 99999f).ToString("F1") + " " + selectedCup.fillType; 
                            else    
                                contentText.text += "\n- " + name + " " + Mathf.Clamp(fill.GetFillAmount(), 0.1f, 99999f).ToString("F1") + " " + selectedCup.fillType;
                            localIndex++;
                        }
                        else nameOp.Completed += (o) => {
                            name = nameOp.Result;
                            if(localIndex == 0)
                                contentText.text += "- " + name + " " + Mathf.Clamp(fill.GetFillAmount(), 0.1f, 99999f).ToString("F1") + " " + selectedCup.fillType; 
                            else   
                                contentText.text += "\n- " + name + " " + Mathf.Clamp(fill.GetFillAmount(), 0.1f, 99999f).ToString("F1") + " " + selectedCup.fillType;
                            localIndex++;
                            };
                    }
                }
            }
            else
            {
                contentItem.SetActive(true);
                contentText.gameObject.SetActive(true);
                // A container with no fills shows the localized "Empty" text followed by " !".
                var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Empty");
                if (nameOp.IsDone)
                    contentText.text = nameOp.Result + " !";
                else nameOp.Completed += (o) => { contentText.text = nameOp.Result + " !"; };

            }
        }
        // Here MouseoverInfo wins over the corresponding item. This is the reverse of the transfer
        // overlay's order.
        if(item.GetComponent<MouseoverInfo>())
        {
            itemName.text = item.GetComponent<MouseoverInfo>().GetName();
        }
        else if(item.correspodingItem != null && item.correspodingItem.getName() != null)
        {
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", item.correspodingItem.getName());
            if (nameOp.IsDone)
                itemName.text = nameOp.Result;
            else nameOp.Completed += (o) => { itemName.text = nameOp.Result; };
        }
        else
        {
            itemName.text = "";
        }

        // Coffee machines and non-manual hand machines show working or idle. This reads
        // MachineAttributes.MachineStatus, so those objects need that component.
        if (item._type == interactableType.CoffeeMachine || item._type == interactableType.HandMachine)
        {
            if (item._type != interactableType.HandMachine || !item.GetComponent<BaseHandMachine>().isManuel)
            {
                machineStatus.gameObject.SetActive(true);
                machineStatus.text = item.GetComponent<MachineAttributes>().MachineStatus ? workingText : idleText;
            }
        }

        //Customer status Order Infos
        if (item._type == interactableType.Customer)
        {
            Customer currentCustomer = item.GetComponent<Customer>();
            // A position of 2 or lower in the customer manager's list decides below whether the
            // order is shown or "Thinking".
            var customerIndex = MainSystemController.MainController.customerManager.FindCustomerIndex(currentCustomer);
            // The dismiss prompt follows the customer's CanBeDismissed at the moment of hovering.
            if (currentCustomer.CanBeDismissed())
            {
               MainSystemController.MainController._gameUIController._OverlayController.dismissCustomerButton.SetActive(true);
            }
            else
            {
                MainSystemController.MainController._gameUIController._OverlayController.dismissCustomerButton.SetActive(false);
            }

            if (customerIndex <= 2) //customer is in front of barista
            {
                int localIndex = 0;
                // An order object lists recipe lines first, then item lines, all in contentText
                // and joined by newlines through the shared localIndex.
                if (currentCustomer.CustomerOrder != null)
                {
                    contentItem.SetActive(true);
                    contentText.gameObject.SetActive(true);
                    contentText.text = "";
                    foreach (CoffeeOrder recipes in currentCustomer.CustomerOrder.GetRecipeOrders())
                    {
                        var name = "";
                        var cupSizeKey = "";
                        // Maps the cup size to a "UI Text" key. Any other size leaves the key
                        // empty.
                        if (recipes.cupSize == CupSize.shortCup)
                            cupSizeKey = "Short";
                        else if (recipes.cupSize == CupSize.tallCup)
                            cupSizeKey = "Tall";
                        else if (recipes.cupSize == CupSize.grandeCup)
                            cupSizeKey = "Grande";
                        else if (recipes.cupSize == CupSize.ventiCup)
                            cupSizeKey = "Venti";

                        // cupSizeKey is captured by reference. The recipe line below uses the
                        // localized size if this lookup has finished by the time that line is
                        // written, and the raw key otherwise.
                        var cs = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", cupSizeKey);
                        if (cs.IsDone)
                             cupSizeKey = cs.Result;
                        else cs.Completed += (o) => { cupSizeKey = cs.Result; };

                        // Recipe names are stored under the recipe key plus "_name" in the "Items"
                        // table.
                        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", recipes.coffeeRecipe.recipeKey + "_name");
                        if (nameOp.IsDone)
                        {
                            name = nameOp.Result;

                            if (localIndex == 0)
                                contentText.text += cupSizeKey + " - " + name;
                            else
                                contentText.text += "\n" + cupSizeKey + " - " + name;
                            localIndex++;
                        }
                        else nameOp.Completed += (o) => {
                            name = nameOp.Result;
                            if (localIndex == 0)
                                contentText.text += cupSizeKey + " - " + name;
                            else
                                contentText.text += "\n" + cupSizeKey + " - " + name;
                            localIndex++;
                            };
                    }
                    // Each ordered item is one line with a fixed " x1" quantity.
                    foreach (var itemOrder in currentCustomer.CustomerOrder.GetItemOrders())
                    {
                        var name = "";
                        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", itemOrder.getName());
                        if (nameOp.IsDone)
                        {
                            name = nameOp.Result;

                            if (localIndex == 0)
                                contentText.text += name + " x1";
                            else
                                contentText.text += "\n" + name + " x1";
                            localIndex++;
                        }
                        else nameOp.Completed += (o) => {
                            name = nameOp.Result;
                            if (localIndex == 0)
                                contentText.text += name + " x1";
                            else
                                contentText.text += "\n" + name + " x1";
                            localIndex++;
                            };
                    }
                }
                else
                {
                    contentItem.SetActive(true);
                    contentText.gameObject.SetActive(true);
                    var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Empty");
                    if (nameOp.IsDone)
                        contentText.text = nameOp.Result + " !";
                    else nameOp.Completed += (o) => { contentText.text = nameOp.Result + " !"; };
                }

            }
            else
            {
                contentItem.SetActive(true);
                contentText.gameObject.SetActive(true);
                var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Thinking");
                if (nameOp.IsDone)
                        contentText.text = nameOp.Result;
                else nameOp.Completed += (o) => { contentText.text = nameOp.Result; };
            }
        }
        else if (item._type == interactableType.Barista)
        {
            machineStatus.gameObject.SetActive(true);
            BaristaStatus currentBarista = item.GetComponent<Barista>().baristaStatus;
            if (currentBarista.baristaStatus != Customer.CustomerStatus.WaitingOrder)
                machineStatus.text = currentBarista.baristaStatus.ToString();
            else
                machineStatus.text = currentBarista.baristaStatusText;
        }
    }

    /// <summary>
    /// Opens the cup overview for a cup or container and subscribes it, so that every
    /// OnContainerUpdated event redraws the overview through UpdateCupFillOverlay. Other types and
    /// null are ignored, and the current subscription is kept.
    /// </summary>
    public void EnableCupFillOverlay(Container selectedCup)
    {
        if (selectedCup == null)
            return;

        if (selectedCup._type != interactableType.cup && selectedCup._type != interactableType.container)
            return;

        // Detach the previous container first. Without this, both containers would keep redrawing
        // the same sliders.
        if (subscribedCup != null)
            subscribedCup.OnContainerUpdated -= UpdateCupFillOverlay;
        subscribedCup = selectedCup;
        selectedCup.OnContainerUpdated += UpdateCupFillOverlay;
        
        cupImage.sprite = GetCupTypeSprite(selectedCup._containerType);
        cupItem.SetActive(true);

        // Hide the whole pool, then reactivate one slider per fill.
        foreach (GameObject item in fillSliderList)
            item.SetActive(false);
            
        for (int i = 0; i < selectedCup.fillList.Count; i++)
        {
            if ((fillSliderList.Count <= i))
            {
                // Clones go to the front of the sibling order when created. UpdateCupFillOverlay
                // reorders every slider anyway.
                fillSliderList.Add(Instantiate(fillSliderList[0], fillSliderList[0].transform.position, fillSliderList[0].transform.rotation, cupOverviewFillParent));
                fillSliderList[i].SetActive(true);
                fillSliderList[i].transform.SetAsFirstSibling();
            }

            fillSliderList[i].SetActive(true);
            // This pass sets sprites, color, max value and name. Values and amounts come from the
            // UpdateCupFillOverlay call that follows.
            FillSlider sliderScriptNew = fillSliderList[i].GetComponent<FillSlider>();
            sliderScriptNew.SetImage(GetCupTypeSprite(selectedCup._containerType), GetCupFillSprite(selectedCup._containerType));
            sliderScriptNew.SetSliderMaxValue(selectedCup.cupCapacity);
            sliderScriptNew.SetImageColor(selectedCup.fillList[i].GetFillInventoryItem().fillColor);
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", selectedCup.fillList[i].GetFillInventoryItem().getName());
            if (nameOp.IsDone)
                sliderScriptNew.contentText.text = nameOp.Result;
            else nameOp.Completed += (o) => { sliderScriptNew.contentText.text = nameOp.Result; };
        }
        // Draw the current contents at once rather than waiting for the first update event.
        UpdateCupFillOverlay(selectedCup);
    }
    /// <summary>
    /// Redraws slider values, amount, temperature and name for a cup or container. It is called
    /// directly and from OnContainerUpdated, and does nothing for null or other types.
    /// </summary>
    public void UpdateCupFillOverlay(Container item)
    {
        if (item == null)
        return;
        
        if (item._type != interactableType.cup && item._type != interactableType.container)
            return;

        Container selectedCup = item.GetComponent<Container>();
        // Hide the sliders beyond the current fill count, so layers that were poured out
        // disappear.
        for (int i = selectedCup.fillList.Count; i < fillSliderList.Count; i++)
        {
            fillSliderList[i].SetActive(false);
        }

        float totalFillAmount = 0;

        for (int i = 0; i < selectedCup.fillList.Count; i++)
        {
            if ((fillSliderList.Count <= i))
                fillSliderList.Add(Instantiate(fillSliderList[0], fillSliderList[0].transform.position,
                    fillSliderList[0].transform.rotation, cupOverviewFillParent));

            fillSliderList[i].SetActive(true);
            FillSlider sliderScriptNew = fillSliderList[i].GetComponent<FillSlider>();
            sliderScriptNew.SetImage(GetCupTypeSprite(selectedCup._containerType), GetCupFillSprite(selectedCup._containerType));
            sliderScriptNew.SetSliderMaxValue(selectedCup.cupCapacity);
            // Cumulative value, as in the transfer overlay. For example, fills of 20 and 30 give
            // sliders at 20 and 50.
            totalFillAmount += selectedCup.fillList[i].GetFillAmount();
            sliderScriptNew.SetImageColor(selectedCup.fillList[i].GetFillInventoryItem().fillColor);
            sliderScriptNew.SetSliderValue(totalFillAmount);
            // Kept for the deferred label, so that it shows this fill's amount at the time the
            // name arrives.
            var currentFill = selectedCup.fillList[i];
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", selectedCup.fillList[i].GetFillInventoryItem().getName());
            if (nameOp.IsDone)
                sliderScriptNew.contentText.text = nameOp.Result + " " + selectedCup.fillList[i].GetFillAmount().ToString("F1") + " ml";
            else nameOp.Completed += (o) => { sliderScriptNew.contentText.text = nameOp.Result + " " + currentFill.GetFillAmount().ToString("F1") + " ml"; };
            fillSliderList[i].transform.SetAsFirstSibling();

            // While the running total is still zero, the layer is hidden. For example, with fills
            // of 0, 0 and 20, only the third slider stays visible.
            if (totalFillAmount <= 0)
                fillSliderList[i].SetActive(false);
        }
        // A total of zero shows the localized "Empty !". Otherwise the line is the total with one
        // decimal, "  / ", the capacity in its default format, then fillType.
        if (totalFillAmount <= 0)
        {
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Empty");
            if (nameOp.IsDone)
                amountText.text = nameOp.Result + " !";
            else nameOp.Completed += (o) => { amountText.text = nameOp.Result + " !"; };
        }
        else
            amountText.text = totalFillAmount.ToString("F1") + "  / " + selectedCup.cupCapacity.ToString() + " " + selectedCup.fillType;

        // Temperature shows only for a temperature-sensitive container that has fills. Otherwise
        // the text is cleared and hidden.
        if (selectedCup.isTempSensitive && selectedCup.fillList.Count > 0)
        {
            temperatureText.text = selectedCup.GetCupTemperature().ToString("F0") + " °C";
            temperatureText.gameObject.SetActive(true);
            cupNameText.gameObject.SetActive(false);
        }
        else
        {
            temperatureText.text = "";
            temperatureText.gameObject.SetActive(false);
        }
        // Name order here: corresponding item, then MouseoverInfo, otherwise hidden and blank.
        if (selectedCup.GetComponent<InteractableItem>().correspodingItem != null)
        {
            cupNameText.gameObject.SetActive(true);
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Items", selectedCup.GetComponent<InteractableItem>().correspodingItem.getName());
            if (nameOp.IsDone)
                cupNameText.text = nameOp.Result;
            else nameOp.Completed += (o) => { cupNameText.text = nameOp.Result; };
        }
        else if(selectedCup.GetComponent<MouseoverInfo>())
        {
            cupNameText.gameObject.SetActive(true);
            cupNameText.text = selectedCup.GetComponent<MouseoverInfo>().GetName();
        }
        else
        {
            cupNameText.gameObject.SetActive(false);
            cupNameText.text = "";
        }
    }

    /// <summary>
    /// Closes the cup overview and drops the event subscription, so later container updates no
    /// longer touch the hidden sliders.
    /// </summary>
    public void DisableCupFillOverlay()
    {
        if (subscribedCup != null)
            subscribedCup.OnContainerUpdated -= UpdateCupFillOverlay;
        subscribedCup = null;
        cupItem.SetActive(false);
    }

    /// <summary>
    /// Resets the hover panel to hidden. The cup overview, transfer panel and build panel are left
    /// as they are.
    /// </summary>
    public void DisableItemOverlay()
    {
        detailBar.SetActive(false);
        overlayItem.SetActive(false);
        interactButton.SetActive(false);
        pickButton.SetActive(false);
        pickShiftButton.SetActive(false);
        fillButton.SetActive(false);
        broomButton.SetActive(false);
        fillNotPossibleButton.SetActive(false);
        frothButtonEspressoMachineButton.SetActive(false);
        heatButtonEspressoMachineButton.SetActive(false);
        dismissCustomerButton.SetActive(false);
        e_InteractEscButton.SetActive(false);
        e_InteractSlider.gameObject.SetActive(false);
        chairGetUpButton.SetActive(false);
        contentItem.SetActive(false);
        contentText.gameObject.SetActive(false);
        temperature.gameObject.SetActive(false);
        machineStatus.gameObject.SetActive(false);
    }

    /// <summary>
    /// Showing the build panel also sets the building-mode flag on utilityController.
    /// DisableBuildOverlay clears both.
    /// </summary>
    public void EnableBuildOverlay()
    {
        buildOverlay.SetActive(true);
        MainSystemController.MainController.utilityController.isBuildingModeEnable = true;
    }
    public void DisableBuildOverlay()
    {
        buildOverlay.SetActive(false);
        MainSystemController.MainController.utilityController.isBuildingModeEnable = false;
    }

    /// <summary>
    /// Maps a container type to its slider background sprite by fixed index. For example, Kettle
    /// gives index 11, and any unmapped type falls back to index 0.
    /// </summary>
    private Sprite GetCupTypeSprite(Container.ContainerType item)
    {
        if (item == Container.ContainerType.Cup)
            return sliderBGImages[0];
        else if (item == Container.ContainerType.Coffeebag)
            return sliderBGImages[1];
        else if (item == Container.ContainerType.MilkJug)
            return sliderBGImages[2];
        else if (item == Container.ContainerType.Spout)
            return sliderBGImages[3];
        else if (item == Container.ContainerType.Milk)
            return sliderBGImages[4];
        else if (item == Container.ContainerType.Faucet)
            return sliderBGImages[5];
        else if (item == Container.ContainerType.MachineContainer)
            return sliderBGImages[6];
        else if (item == Container.ContainerType.Carafe)
            return sliderBGImages[7];
        else if (item == Container.ContainerType.CoffeePot)
            return sliderBGImages[8];
        else if (item == Container.ContainerType.EspressoShot)
            return sliderBGImages[9];
        else if (item == Container.ContainerType.ColdCup)
            return sliderBGImages[10];
        else if (item == Container.ContainerType.Kettle)
            return sliderBGImages[11];
        else if (item == Container.ContainerType.MilkFrother)
            return sliderBGImages[12];
        else if (item == Container.ContainerType.Mixer)
            return sliderBGImages[13];
        else if (item == Container.ContainerType.Scoop)
            return sliderBGImages[14];
        else if (item == Container.ContainerType.CoctailShaker)
            return sliderBGImages[15];
        else if (item == Container.ContainerType.WhipCream)
            return sliderBGImages[16];
        else if (item == Container.ContainerType.HandGrinder)
            return sliderBGImages[17];
        else if (item == Container.ContainerType.HandFrother)
            return sliderBGImages[18];
        else if (item == Container.ContainerType.CoffeeFilter)
            return sliderBGImages[19];
        else if (item == Container.ContainerType.EndlessContainer)
            return sliderBGImages[20];
        else
            return sliderBGImages[0];
    }
    /// <summary>
    /// Same mapping as GetCupTypeSprite, but for fill sprites. A type's background and fill always
    /// come from the same index.
    /// </summary>
    private Sprite GetCupFillSprite(Container.ContainerType item)
    {
        if (item == Container.ContainerType.Cup)
            return sliderFillImages[0];
        else if (item == Container.ContainerType.Coffeebag)
            return sliderFillImages[1];
        else if (item == Container.ContainerType.MilkJug)
            return sliderFillImages[2];
        else if (item == Container.ContainerType.Spout)
            return sliderFillImages[3];
        else if (item == Container.ContainerType.Milk)
            return sliderFillImages[4];
        else if (item == Container.ContainerType.Faucet)
            return sliderFillImages[5];
        else if (item == Container.ContainerType.MachineContainer)
            return sliderFillImages[6];
        else if (item == Container.ContainerType.Carafe)
            return sliderFillImages[7];
        else if (item == Container.ContainerType.CoffeePot)
            return sliderFillImages[8];
        else if (item == Container.ContainerType.EspressoShot)
            return sliderFillImages[9];
        else if (item == Container.ContainerType.ColdCup)
            return sliderFillImages[10];
        else if (item == Container.ContainerType.Kettle)
            return sliderFillImages[11];
        else if (item == Container.ContainerType.MilkFrother)
            return sliderFillImages[12];
        else if (item == Container.ContainerType.Mixer)
            return sliderFillImages[13];
        else if (item == Container.ContainerType.Scoop)
            return sliderFillImages[14];
        else if (item == Container.ContainerType.CoctailShaker)
            return sliderFillImages[15];
        else if (item == Container.ContainerType.WhipCream)
            return sliderFillImages[16];
        else if (item == Container.ContainerType.HandGrinder)
            return sliderFillImages[17];
        else if (item == Container.ContainerType.HandFrother)
            return sliderFillImages[18];
        else if (item == Container.ContainerType.CoffeeFilter)
            return sliderFillImages[19];
        else if (item == Container.ContainerType.EndlessContainer)
            return sliderFillImages[20];
        else
            return sliderFillImages[0];
    }
}
