/*
 * Steam wand machine. A cup placed through MilkWandSlot is moved to a steam or froth position and
 * stored as targetCup along with the chosen mode. A run then waits a fixed time and replaces the
 * cup's contents with the steamed or frothed output. Steam and Froth only place the cup;
 * RunMachine starts or stops the run, and it needs the electric switch to exist and be on. While
 * running, wandAnimation shows the mode, and the run clears isRunning itself when it is done.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MachineMilkWand : MachineFunction
{
    /// <summary>
    /// The mode set by the last Steam or Froth call. FillCup reads it to pick the animation and the
    /// output item.
    /// </summary>
    private enum WandFunction
    {
        steam,
        froth
    }

    public  MilkWandSlot       milkWandSlot;                 
    public  Transform          steamPos;
    public  Transform          frothPos;
    public  InventoryItem      frothItem;
    public  InventoryItem      steamItem;
    public MachineButtonAnimation wandAnimation;
    public MilkWandSlot slot;

    private WandFunction       wandFunction = WandFunction.steam;

    /// <summary>
    /// Kills any running pickup tweens so they cannot pull the cup back, then tweens it to steamPos
    /// in two thirds of itemPickAnimTime (0.3 s becomes 0.2 s).
    /// </summary>
    public void Steam(InteractableItem itm)
    {
        targetCup = itm.GetComponent<Container>();
        wandFunction = WandFunction.steam;

        MainSystemController.MainController.pickupManager.itemPlaceTween.Kill();
        MainSystemController.MainController.pickupManager.itemPickTween.Kill();
        MainSystemController.MainController.pickupManager.itemPickRotateTween.Kill();

        MainSystemController.MainController.pickupManager.itemPlaceTween = itm.transform
            .DOMove(steamPos.position, MainSystemController.MainController.pickupManager.itemPickAnimTime / 1.5f)
            ;
        // An empty tween of the same length acts as a timer, so placeSound plays as the cup
        // arrives.
        if (itm.placeSound != null)
        {
            MainSystemController.MainController.pickupManager.EmptyTweenObject.transform.DOMove(Vector3.zero,
                    MainSystemController.MainController.pickupManager.itemPickAnimTime / 1.5f)
                .onComplete += () =>
            {
                MainSystemController.MainController._animationController._Controller.playCustomAudioClip(itm.placeSound, 0.5f);
            };
        }

        // The rotation snaps at once; only the position is tweened.
        itm.transform.rotation = steamPos.rotation;

        MainSystemController.MainController.pickupManager.ResetPickItem();
    }

    /// <summary>
    /// Places the cup the same way as Steam, but at frothPos and in froth mode.
    /// </summary>
    public void Froth(InteractableItem itm)
    {
        targetCup = itm.GetComponent<Container>();
        wandFunction = WandFunction.froth;

        MainSystemController.MainController.pickupManager.itemPlaceTween.Kill();
        MainSystemController.MainController.pickupManager.itemPickTween.Kill();
        MainSystemController.MainController.pickupManager.itemPickRotateTween.Kill();
        
        MainSystemController.MainController.pickupManager.itemPlaceTween = itm.transform
            .DOMove(frothPos.position, MainSystemController.MainController.pickupManager.itemPickAnimTime / 1.5f)
            ;

        if (itm.placeSound != null)
        {
            MainSystemController.MainController.pickupManager.EmptyTweenObject.transform.DOMove(Vector3.zero,
                    MainSystemController.MainController.pickupManager.itemPickAnimTime / 1.5f)
                .onComplete += () =>
            {
                MainSystemController.MainController._animationController._Controller.playCustomAudioClip(itm.placeSound, 0.5f);
            };
        }
        
        itm.transform.rotation = frothPos.rotation;
        
        MainSystemController.MainController.pickupManager.ResetPickItem();
    }

    /// <summary>
    /// Empty, so RunHeatMachine on the wand only toggles isRunning and its side effects.
    /// </summary>
    public override IEnumerator HeatCup(float increment)
    {
        yield break;
    }

    /// <summary>
    /// Needs an electric switch that is present and enabled; a wand without a switch shows the
    /// no-electricity toast. The run length is fixed at 10 seconds and ignores machinePower.
    /// </summary>
    public override void RunMachine(int index = 0)
    {
        if (isRunning == false)
        {
            if (baseMachine.electricSwitch && baseMachine.electricSwitch.isElectricEnable)
            {
                isRunning = true;
                StartCoroutine(FillCup(10));
            }
            else
            {
                ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 5, true, false);
            }
        }
        else
        {
            ForceStopMachine();
        }
    }

    /// <summary>
    /// Declared virtual rather than override, so it hides the base method. The isRunning setter
    /// still calls MachineFunction.ToggleAnimations, and this empty version runs only through a
    /// call on a MachineMilkWand-typed reference.
    /// </summary>
    public virtual void ToggleAnimations(bool status)
    {
        //Dont
    }

    public override IEnumerator FillCup(float _preparationTime)
    {
        if (targetCup == null)
        {
            // Animation index 0 means no cup, 1 steam and 2 froth.
            wandAnimation.UseButton(true, 0);
        }
        else if (wandFunction == WandFunction.froth)
        {
            wandAnimation.UseButton(true, 2);
        }
        else if (wandFunction == WandFunction.steam)
        {
            wandAnimation.UseButton(true, 1);
        }

        yield return new WaitForSeconds(_preparationTime);

        // Only a cup that is still set and holds at least one fill is changed; an early stop ends
        // the coroutine before this point. All fills become one fill of the output item with the
        // same total at 95, so a total of 120 becomes a single fill of 120 at 95.
        if (targetCup && targetCup.fillList.Count > 0)
        {
            float totalAmount = targetCup.GetCupTotalAmount();
            targetCup.EmptyContainer();
            if (wandFunction == WandFunction.froth)
            {
                targetCup.AddFill(new CupFill(frothItem, totalAmount, 95));
            }
            else if (wandFunction == WandFunction.steam)
            {
                targetCup.AddFill(new CupFill(steamItem,totalAmount, 95));
            }
        }

        // Resets the wand animation before clearing isRunning.
        wandAnimation.UseButton(false, 0);
        isRunning = false;
    }
}
