/*
 * Holds the game's sound clips as inspector fields and plays the button click through its
 * AudioSource s, limited to one click per 0.1 s and only while the effectToggleStatus preference
 * is 0. From Start it also runs a coroutine that every half second sets the volume of all
 * carSources from the player's floor. The volume is 0 when playerFloorId is anything but -1, and
 * 0.05 when it is -1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class SoundSystem : MonoBehaviour
{
    /// <summary>
    /// Source used by ButtonClickPlay for PlayOneShot, so overlapping clicks layer instead of
    /// cutting each other off.
    /// </summary>
    public AudioSource s;

    /// <summary>
    /// Of these clip fields, only buttonClickSound is played inside this class.
    /// </summary>
    public AudioClip buttonClickSound;
    public AudioClip machineUseSound;
    public AudioClip miniButtonClickSound;
    public AudioClip lighterSound;
    public AudioClip placeItemSound;
    public AudioClip handFlashLightSound;
    public AudioClip diggingSound;
    public AudioClip radioNoiseSound;
    public AudioClip displacementSound;
    public AudioClip toastNotifSound;
    public AudioClip infoToastNotifSound;
    public AudioClip questChainUpdatedSound;
    public AudioClip questSucceedSound;
    public AudioClip itemPickupSound;
    public AudioClip shovelIcePickSound;
    public AudioClip[] eat_Sounds;
    public AudioClip recipeUnlockedSound;
    public AudioClip[] drink_Sounds;
    public AudioClip[] bottleCanOpen_Sounds;
    public AudioClip[] miningSounds;
    public AudioClip backpackOpenSound;
    public AudioClip backpackCloseSound;
    public AudioClip zipperSound;
    public AudioClip mapOpenedSound;
    public AudioClip gasStoveSwitchSound;
    public AudioClip stoneLanding;
    public AudioClip grassLanding;
    public AudioClip snowLanding;
    public AudioClip rainAndThunderStart;
    public AudioClip thunderClapSound;

    public AudioClip breatheJump;
    public AudioClip femaleBreatheJump;
    public AudioClip slidingSound;

    //ANIMATION

    public AudioClip[] coughSounds;
    public AudioClip[] yawnSounds;
    public AudioClip[] snoreSounds;
    public AudioClip stomachRumbleSounds;
    public AudioClip[] axeStuckedSounds;

    
    public AudioClip[] femaleSatisfactionPositiveSounds;
    public AudioClip[] maleSatisfactionPositiveSounds;
    public AudioClip[] femaleSatisfactionNeutralSounds;
    public AudioClip[] maleSatisfactionNeutralSounds;
    public AudioClip[] femaleSatisfactionNegativeSounds;
    public AudioClip[] maleSatisfactionNegativeSounds;

    public AudioClip[] manualGrindSounds;
    public AudioClip[] manualFrotherPressSounds;
    public AudioClip[] manualShakeSounds;
    public AudioClip[] manualShakerSounds;
    public AudioClip[] axeStampSounds;
    public AudioClip[] stoneImpacts;
    public AudioClip[] stakeRopeSounds;
    public AudioClip[] punchingSounds;
    public AudioClip[] punchingAppliedSounds;
    public AudioClip[] animalProcessingSounds;
    public AudioClip[] itemCraftSounds;
    public AudioClip[] fishingRodeSounds;
    public AudioClip[] shiverSounds;

    public AudioClip[] trapOpening;
    public AudioClip[] trapClosing;
    public AudioClip[] maleHurt;
    public AudioClip[] femaleHurt;
    public AudioClip axeSwing;
    public AudioClip meatGrilled;
    public AudioClip cashSpent;
    public AudioClip cashEarned;
    public AudioClip binThrow;
    public AudioClip trashFall;
    public AudioClip sprayShake;
    public AudioClip electricityCame;
    public AudioClip doorOpening;
    public AudioClip doorClosing;
    public AudioClip cheapCabinetDoorSound;
    public AudioClip fuseBoxClick;
    public AudioClip mop;

    public AudioClip policeSirenSound;
    public AudioClip orderCompleted;
    public AudioClip newUnlock;
    public AudioClip levelUpgrade;
    public AudioClip levelBonusSound;

    
    public AudioClip[] batHitSounds;
    public AudioClip[] carHorns;
    public AudioClip[] broom;
    public AudioClip[] doorBell;
    public AudioClip[] paintRoller;
    public AudioClip hatchedSwing;
    public AudioClip recipeBookOpenSound;

    //cabinet

    public AudioClip penBroke;
    public AudioClip[] markerSounds;
    public AudioClip[] utilityBrokeSounds;

    public AudioClip failedChopping_1;
    public AudioClip failedChopping_2;
    public AudioClip succeedChopping_1;
    public AudioClip succeedChopping_2;

    public GameObject birdsSoundSource;
    public GameObject cricketsSoundSource;

    public GameObject wolfySounds;
    /// <summary>
    /// Every entry must be assigned, since the coroutine sets the volume on each one without a null
    /// check.
    /// </summary>
    public AudioSource[] carSources;

    private void Start()
    {
        StartCoroutine("CarSourcesController");
    }

    /// <summary>
    /// Polls forever: after each 0.5 s wait it applies the volume rule, then starts itself again by
    /// name. Stopping it needs StopCoroutine on that name or deactivating the GameObject.
    /// </summary>
    public IEnumerator CarSourcesController() {
        yield return new WaitForSeconds(0.5f);
        // -1 is the only floor value that gives audible traffic; for example, floor 0 or 2 mutes
        // every car source.
        if(MainSystemController.MainController.utilityController.playerFloorId != -1) {
            for (int i = 0; i < carSources.Length; i ++) {
                carSources[i].volume = 0;
            }
        }
        else {
            for (int i = 0; i < carSources.Length; i ++) {
                carSources[i].volume = 0.05f;
            }
        }
        StartCoroutine("CarSourcesController");
    }

    /// <summary>
    /// Starts at 0, so the first click plays once Time.time reaches 0.1 s.
    /// </summary>
    float lastButtonClick;
    public void ButtonClickPlay()
    {
        // PlayerPrefs.GetInt returns 0 when the key was never set, so clicks are audible by
        // default; any nonzero value silences them.
        if(Time.time - lastButtonClick >= 0.1f && PlayerPrefs.GetInt("effectToggleStatus") == 0)
        {
            // Played at a quarter of the source volume. The timestamp updates only when a click
            // actually plays, so rapid clicks inside 0.1 s are dropped, not queued.
            s.PlayOneShot(buttonClickSound,0.25f);
            lastButtonClick = Time.time;
        }
    }
}
