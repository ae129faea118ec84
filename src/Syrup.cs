using System;
using UnityEngine;

public class Syrup : Container
{

    public AudioClip singleSyrupPressSound;
    
    /// <summary>
    /// Each press pours at most 10 units from the first fill only, at 25 degrees.
    /// </summary>
    public override void interactObject()
    {
        InteractableItem pickedItem = MainSystemController.MainController.pickupManager.pickedItem;

        if (pickedItem == null) return;

        if (fillList.Count <= 0)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsEmpty", 1f, true, true);
            return;
        }

        if (pickedItem._type == interactableType.cup || pickedItem._type == interactableType.container)
        {
            CupFill sourceFill = fillList[0]; 
            float   transferAmount;
            
            if (sourceFill.GetFillAmount() >= 10)
            {
                transferAmount = 10;
            }
            else
            {
                transferAmount = sourceFill.GetFillAmount();
            }

            Container pickedCup = pickedItem.GetComponent<Container>();
            // The fill check comes first so nothing is added when the cup cannot take the portion.
            if (!pickedCup.IsCupFull(transferAmount) && pickedCup.AddFill(new CupFill(sourceFill.GetFillInventoryItem(),
                    transferAmount,25)))
            {
                fillList[0].DecreaseFillAmount(transferAmount);
                UpdateFillGfx();

                if (singleSyrupPressSound != null)
                {
                    MainSystemController.MainController._animationController._Controller.playCustomAudioClip(singleSyrupPressSound, 0.5f);
                }
            }
            else
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "CupIsFull", 5f, true, false);
            }
        }
    }

    public override void UpdateFillGfx()
    {
        base.UpdateFillGfx();

        if (Wobble != null)
        {
            // One colour per fill, in fill order, for the wobble shader.
            Color[] fillColors = new Color[fillList.Count];
            for(int i = 0; i < fillList.Count; i++)
            {
                fillColors[i] = fillList[i].GetFillInventoryItem().fillColor;
            }
            Wobble.SetColor(fillColors);
        }
    }
}
