/*
 * Base behaviour for the cafe's machines. It holds the slots, the target and input containers, LCD
 * texts and audio clips, and runs one job at a time through the isRunning property. Initialize
 * must run first: it sets baseMachine, wires the slots and button animations, subscribes to the
 * electric switch and picks the speed skills. Setting isRunning is the hub. On a change it starts
 * or stops the sound, locks or frees the cups and toggles the animations. On every set it updates
 * the cup's temperature restriction, notifies MachineAttributes and rewrites the LCDs. The run
 * coroutines (FillCup, HeatCup) clear isRunning when they finish, and a second run call or
 * ForceStopMachine stops them early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaristaSimulator.Save;
using DG.Tweening;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Localization.Tables;

public abstract class MachineFunction : MonoBehaviour
{
    public MachineType functionType;

    /// <summary>
    /// RunMachine uses this as the preparation time in seconds, and RunHeatMachine uses it as the
    /// heating rate.
    /// </summary>
    public float machinePower = 1;
    public                       float              machineHeatPower = 1;
    public                       MachineSlot[]      slots;
    /// <summary>
    /// When true, LockCups leaves targetCup's canPickedUp untouched. hasFixInputContainer does the
    /// same for inputCup.
    /// </summary>
    public                       bool               hasFixTargetContainer;
    public                       Container          targetCup;
    public                       bool               hasFixInputContainer;
    public                       Container          inputCup;
    public                       AudioSource        outSourceAudioSource;
    public                       List<MachineRecipe> recipeList = new List<MachineRecipe>();
    public                       TMP_Text[]         machineLCD;
    private                      Skill[]            skills;
    [HideInInspector] public     InteractableItem   baseMachine;
    public                       MachineButtonAnimation[] machineAnimations;

    [Space]
    public AudioClip machineStartAudio;
    public AudioClip machineLoopAudio;
    public AudioClip machineEndAudio;

    public float startSoundVol = 0.75f;
    public float loopSoundVol  = 0.75f;
    public float endSoundVol   = 0.75f;

    [Space]
    private bool isConstantLoopSound;

    private bool _machineStatus;
    

    [HideInInspector]
    public virtual bool isRunning
    {
        get
        {
            return _machineStatus;
        }
        set
        {
            // Sound, cup locks and animations change only on a real transition, so setting true
            // twice does not restart the sound loop.
            if (value != _machineStatus)
            {
                if (value == false)
                {
                    StopMachineSound();
                }
                else
                {
                    StartMachineSound();
                }

                LockCups(value);

                ToggleAnimations(value);
            }

            // This runs on every set, not only on a change, so the cup's temperature restriction
            // always follows the latest value.
            if (targetCup)
            {
                targetCup.SetTempChangeRestriction(value);
            }
            
            _machineStatus = value;

            // Needs baseMachine set by Initialize and a MachineAttributes component on it.
            baseMachine.GetComponent<MachineAttributes>().MachineStatusChange();
            UpdateStatusLCD();
        }
    }

    /// <summary>
    /// Reads and writes the occupied flag of the InteractableItem on baseMachine, so this property
    /// shares its state with that item.
    /// </summary>
    public bool IsOccupied
    {
        get
        {
            return baseMachine.GetComponent<InteractableItem>().IsOccupied;
        }
        set
        {
            baseMachine.GetComponent<InteractableItem>().IsOccupied = value;
        }
    }
    
    public virtual void Initialize(InteractableItem baseMachine, bool initializeFromSave)
    {
        this.baseMachine = baseMachine;
        foreach (var machineSlot in slots)
        {
            machineSlot.Initialize(this, initializeFromSave);
        }

        foreach (var VARIABLE in machineAnimations)
        {
            VARIABLE.rootMachine = baseMachine.gameObject;
        }

        // OnEnable makes the same subscription only once baseMachine is set, so a machine that is
        // already enabled gets its handler here.
        if (baseMachine && baseMachine.electricSwitch)
        {
            baseMachine.electricSwitch.switchChangeAction += ElectricSwitch;
        }

        // Hand machines read the skill list from BaseHandMachine and every other type reads it
        // from BaseMachine, so the matching component must be present.
        skills = baseMachine._type == interactableType.HandMachine
            ? baseMachine.GetComponent<BaseHandMachine>().machineSpeedSkill
            : baseMachine.GetComponent<BaseMachine>().machineSpeedSkill; 

        // Makes MachineLoopAudioPlay replay the loop clip after each play-through instead of
        // playing it once.
        isConstantLoopSound = true;
        
        
        
        
        
        // The lookups may finish later, and until then the LCD shows the defaults declared below.
        // UpdateStatusLCD is not rerun when the results arrive, so the localized text appears on
        // the next isRunning set.
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text","machine_idle");
        if(nameOp.IsDone){
             idleText = nameOp.Result;
        }else{        
            nameOp.Completed += o =>
            {
                 idleText = nameOp.Result;
            };
        }

        var nameOp2 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "machine_working");
        if (nameOp2.IsDone)
        {
            workingText = nameOp2.Result;
        }
        else
        {
            nameOp2.Completed += o =>
            {
                workingText = nameOp2.Result;
            };
        }

    }

    public virtual void UpdateStatusLCD()
    {
        foreach (var t in machineLCD)
        {
            // Each LCD shows workingText while running and idleText otherwise.
            t.text = isRunning ? workingText : idleText;
        }
    }

    
    
    /// <summary>
    /// These are shown until the localized lookups started in Initialize complete.
    /// </summary>
    private string idleText = "Idle";
    private string workingText = "Working";
    
    
    public virtual void RunMachine(CoffeeRecipe recipe)
    {
        
    }

    /// <summary>
    /// Acts as a toggle. The first call starts FillCup with machinePower as the preparation time,
    /// and a call while running stops it.
    /// </summary>
    public virtual void RunMachine(int index = 0)
    {
        if (isRunning == false)
        {
            isRunning = true;
            StartCoroutine(FillCup(machinePower));
        }
        else
        {
            isRunning = false;
            // The end clip scheduled by the isRunning setter through Invoke still plays, because
            // StopAllCoroutines does not cancel Invoke calls.
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Unlike RunMachine, this refuses to act when the machine has an electric switch that is off,
    /// and the check comes before the toggle, so a running machine is not stopped here either. A
    /// machine with no switch always passes.
    /// </summary>
    public virtual void RunHeatMachine(){
        if (baseMachine.electricSwitch && !baseMachine.electricSwitch.isElectricEnable)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "no_electricity", 2f, true, false);
            return;
        }

        if (isRunning == false)
        {
            isRunning = true;
            StartCoroutine(HeatCup(machinePower));
        }
        else
        {
            isRunning = false;
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Does nothing here. ShakerFunction and WhipCreamer replace it to transform their container's
    /// contents.
    /// </summary>
    public virtual void OnMachineComplete()
    {
    }

    /// <summary>
    /// Collects the slots of the given type in the order of the slots array, and returns an empty
    /// list when none match.
    /// </summary>
    public virtual List<MachineSlot> FindSlotInOrder(SlotType slotType)
    {
        List<MachineSlot> selectedSlots = new List<MachineSlot>();
        foreach (var VARIABLE in slots)
        {
            if (VARIABLE.type == slotType) selectedSlots.Add(VARIABLE);
        }

        return selectedSlots;
    }

    /// <summary>
    /// Presses or releases button state 0 on every button animation. The isRunning setter calls
    /// this on each transition.
    /// </summary>
    public virtual void ToggleAnimations(bool status)
    {
        foreach (var VARIABLE in machineAnimations)
        {
            VARIABLE.UseButton(status, 0);
        }
    }

    /// <summary>
    /// Clearing isRunning first stops the sound and unlocks the cups before the run coroutine is
    /// halted.
    /// </summary>
    public virtual void ForceStopMachine()
    {
        isRunning = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Each frame adds increment times the frame time, so increment acts as a per-second rate:
    /// increment 2 at 0.02 s per frame passes 0.04 per frame. Stops at a cup temperature of 100 or
    /// when isRunning clears, then unlocks the cups; needs targetCup set.
    /// </summary>
    public virtual IEnumerator HeatCup(float increment)
    {
        LockCups(true);
        while (isRunning && targetCup.GetCupTemperature() < 100)
        {
            targetCup.HeatCupContent(increment * Time.deltaTime);
                
            yield return new WaitForEndOfFrame();
        }

        LockCups(false);
        isRunning = false;
    }

    #region Machine Audio

    /// <summary>
    /// Does nothing unless baseMachine carries an AudioSource, even when outSourceAudioSource is
    /// set.
    /// </summary>
    public void StartMachineSound()
    {
        if (baseMachine.GetComponent<AudioSource>() != null)
        {
            // Stops a loop left over from an earlier run so two loops never overlap. The stop by
            // name works because the loop is always started by name.
            StopCoroutine("MachineLoopAudioPlay");

            if (machineStartAudio != null)
            {
                // The start clip plays after 0–0.1 s, and the loop follows after its own 0.1–0.35
                // s wait.
                Invoke("MachineStartAudioPlay", UnityEngine.Random.Range(0f,0.1f));
            }

            if (machineLoopAudio != null)
            {
                StartCoroutine("MachineLoopAudioPlay", true);
            }
        }
    }

    private void MachineStartAudioPlay()
    {
        if (outSourceAudioSource != null)
        {
            outSourceAudioSource.PlayOneShot(machineStartAudio, startSoundVol);
        }
        else
        {
            baseMachine.GetComponent<AudioSource>().PlayOneShot(machineStartAudio, startSoundVol);
        }
    }

    /// <summary>
    /// Each pass plays the clip once, waits its full length and then starts a fresh copy of itself
    /// by name without the initial delay, so StopCoroutine with that name ends the chain.
    /// </summary>
    private IEnumerator MachineLoopAudioPlay(bool initialDelay = true)
    {
        if (initialDelay == true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.35f));    
        }

        if (isConstantLoopSound == true)
        {
            if (outSourceAudioSource != null)
            {
                outSourceAudioSource.PlayOneShot(machineLoopAudio, loopSoundVol);
            }
            else
            {
                baseMachine.GetComponent<AudioSource>().PlayOneShot(machineLoopAudio, loopSoundVol);
            }

            yield return new WaitForSeconds(machineLoopAudio.length);

            StartCoroutine("MachineLoopAudioPlay", false);
        }
        else
        {
            // Reached only while isConstantLoopSound is false, that is, before Initialize. Plays
            // the clip once, always on baseMachine's source.
            baseMachine.GetComponent<AudioSource>().PlayOneShot(machineLoopAudio, loopSoundVol);
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Stop cuts the loop clip that is still sounding on the source before the end clip plays.
    /// </summary>
    private void MachineEndAudioPlay()
    {
        if (outSourceAudioSource != null)
        {
            outSourceAudioSource.Stop();
            outSourceAudioSource.PlayOneShot(machineEndAudio,endSoundVol);
                
        }
        else
        {
            baseMachine.GetComponent<AudioSource>().Stop();
            baseMachine.GetComponent<AudioSource>().PlayOneShot(machineEndAudio, endSoundVol);
        }
    }

    /// <summary>
    /// The end clip is delayed 0.15–0.25 s after the loop is stopped.
    /// </summary>
    public void StopMachineSound()
    {
        if (baseMachine.GetComponent<AudioSource>() != null)
        {
            StopCoroutine("MachineLoopAudioPlay");

            if (machineEndAudio != null)
            {
                Invoke("MachineEndAudioPlay", UnityEngine.Random.Range(0.15f, 0.25f));
            }
        }
    }

    #endregion


    /// <summary>
    /// Waits _preparationTime once, then counts the same span again frame by frame, so a run takes
    /// about twice the value: machinePower 1 gives about 2 seconds.
    /// </summary>
    public virtual IEnumerator FillCup(float _preparationTime)
    {
        float timer = 0;
        
        yield return new WaitForSeconds(_preparationTime);
       

        while (timer < _preparationTime)
        {
            timer += Time.deltaTime;
            
            yield return new WaitForEndOfFrame();
        }


        // Adds one fill per recipe, each holding that recipe's output item with amount 0 and
        // temperature 0. targetCup must be set.
        for (int i = 0; i < recipeList.Count; i++)
        {
            CupFill newFill = new CupFill(recipeList[i].outputItem, 0, 0);
            targetCup.AddFill(newFill);
        }

        LockCups(false);
        isRunning = false;
    }

    /// <summary>
    /// A status of true blocks pickup of the cups that are not fixed, and false allows it again.
    /// </summary>
    public virtual void LockCups(bool status)
    {
        if (targetCup != null && !hasFixTargetContainer)
        {
            targetCup.canPickedUp = !status;
        }

        if (inputCup != null && !hasFixInputContainer)
        {
            inputCup.canPickedUp = !status;
        }
    }

    /// <summary>
    /// Returns 0 in every case.
    /// </summary>
    public float CalculateSkillTime()
    {
        float modifier = 0;

        return modifier;
    }

    /// <summary>
    /// Losing power force-stops a run; power coming back does not restart it.
    /// </summary>
    public virtual void ElectricSwitch(bool status)
    {
        if (!status)
        {
            ForceStopMachine();
        }
    }

    /// <summary>
    /// Re-subscribes after the component is re-enabled. The guard is needed because baseMachine
    /// stays unset until Initialize runs.
    /// </summary>
    private void OnEnable()
    {
        if (baseMachine && baseMachine.electricSwitch)
        {
            baseMachine.electricSwitch.switchChangeAction += ElectricSwitch;
        }
    }

    /// <summary>
    /// Removes the handler so a disabled machine ignores switch changes.
    /// </summary>
    private void OnDisable()
    {
        if (baseMachine && baseMachine.electricSwitch)
        {
            baseMachine.electricSwitch.switchChangeAction -= ElectricSwitch;
        }
    }

    public void DestroyRequest()
    {
    }
}
