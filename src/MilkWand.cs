/*
 * Runs a steam wand lever with three modes chosen by functionIndex: plain steam, and two
 * reversed-flow modes that each use their own clip set. Every call sets the steam particle
 * velocity direction, rotates switchObject to its on or off angle, and plays the shared click plus
 * start, loop and end clips on one AudioSource. Switching on starts the particles and layers a
 * start clip with a loop clip. Switching off stops the particles, halts the source and plays the
 * matching end clip. Any functionIndex other than 0, 1 or 2 does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class MilkWand : MachineButtonAnimation
{
    public GameObject audioSource;
    public GameObject switchObject;
    public GameObject steamEffectFX;

    Tween t1;
    public Vector3 beforeTog;
    public Vector3 afterTog;

    public AudioClip frothEffectStartSound;
    public AudioClip frotheffectEndSound;
    public AudioClip frotheffectLoopSound;

    public AudioClip steamStartSound;
    public AudioClip steamEndSound;
    public AudioClip steamLoopSound;

    private void Awake()
    {
        // With no audio object assigned, sounds fall back to the root machine, which must then
        // carry an AudioSource.
        if (audioSource == null)
        {
            audioSource = rootMachine;
        }
    }

    public override void UseButton(bool b, int functionIndex = 0)
    {
        if (functionIndex == 0)
        {
            // The module is a handle into the particle system, so setting the multiplier on this
            // local value changes the live system; +1 keeps the steam flowing along its configured
            // velocity.
            var VelocityOverLifetimeModule = steamEffectFX.GetComponent<ParticleSystem>().velocityOverLifetime;
            VelocityOverLifetimeModule.speedModifierMultiplier = 1f;


            if (!b)
            {
                steamEffectFX.GetComponent<ParticleSystem>().Stop();
                b = !b;
                t1.Kill();
                // Mode 0 turns the lever in 0.075 seconds, twice as fast as modes 1 and 2.
                t1 = switchObject.transform.DOLocalRotate(beforeTog,0.075f).SetEase(Ease.InOutSine);

                audioSource.GetComponent<AudioSource>().PlayOneShot(MainSystemController.MainController._SoundSystem.machineUseSound);
                // Stop halts everything playing on the source, including the loop begun at
                // switch-on, so only the end clip is heard afterwards.
                audioSource.GetComponent<AudioSource>().Stop();
                audioSource.GetComponent<AudioSource>().PlayOneShot(steamEndSound, 0.7f);
            }
            else if (b)
            {
                steamEffectFX.GetComponent<ParticleSystem>().Play();
                b = !b;
                t1.Kill();
                t1 = switchObject.transform.DOLocalRotate(afterTog,0.075f).SetEase(Ease.InOutSine);

                audioSource.GetComponent<AudioSource>().PlayOneShot(MainSystemController.MainController._SoundSystem.machineUseSound);
                audioSource.GetComponent<AudioSource>().PlayOneShot(steamStartSound, 0.7f);
                // The second PlayOneShot argument is a volume scale: 0.7 for the start clip and
                // 1.25 for the loop, both stacked on the same source.
                audioSource.GetComponent<AudioSource>().PlayOneShot(steamLoopSound, 1.25f);
            }
        }
        else if (functionIndex == 1)
        {
            var VelocityOverLifetimeModule = steamEffectFX.GetComponent<ParticleSystem>().velocityOverLifetime;
            // A multiplier of -1 reverses the configured particle velocity, so the steam moves the
            // opposite way to mode 0.
            VelocityOverLifetimeModule.speedModifierMultiplier = -1f;


            if (!b)
            {
                steamEffectFX.GetComponent<ParticleSystem>().Stop();
                b = !b;
                t1.Kill();
                t1 = switchObject.transform.DOLocalRotate(beforeTog, 0.15f).SetEase(Ease.InOutSine);

                audioSource.GetComponent<AudioSource>().PlayOneShot(MainSystemController.MainController._SoundSystem.machineUseSound);
                audioSource.GetComponent<AudioSource>().Stop();
                // Unlike mode 0, the end clip here plays at the source's own volume.
                audioSource.GetComponent<AudioSource>().PlayOneShot(effectEndSound);
            }
            else if (b)
            {
                steamEffectFX.GetComponent<ParticleSystem>().Play();
                b = !b;
                t1.Kill();
                t1 = switchObject.transform.DOLocalRotate(afterTog,0.15f).SetEase(Ease.InOutSine);

                audioSource.GetComponent<AudioSource>().PlayOneShot(MainSystemController.MainController._SoundSystem.machineUseSound);
                audioSource.GetComponent<AudioSource>().PlayOneShot(effectStartSound);
                // The loop clip is layered at half volume over the start clip.
                audioSource.GetComponent<AudioSource>().PlayOneShot(effectLoopSound, 0.5f);
            }
         }
        else if (functionIndex == 2)
        {
            var VelocityOverLifetimeModule = steamEffectFX.GetComponent<ParticleSystem>().velocityOverLifetime;
            VelocityOverLifetimeModule.speedModifierMultiplier = -1f;


            if (!b)
            {
                steamEffectFX.GetComponent<ParticleSystem>().Stop();
                b = !b;
                t1.Kill();
                t1 = switchObject.transform.DOLocalRotate(beforeTog, 0.15f).SetEase(Ease.InOutSine);

                audioSource.GetComponent<AudioSource>().PlayOneShot(MainSystemController.MainController._SoundSystem.machineUseSound);
                audioSource.GetComponent<AudioSource>().Stop();
                // Mode 2 repeats mode 1's timing and particle direction but uses the froth clips.
                audioSource.GetComponent<AudioSource>().PlayOneShot(frotheffectEndSound);
            }
            else if (b)
            {
                steamEffectFX.GetComponent<ParticleSystem>().Play();
                b = !b;
                t1.Kill();
                t1 = switchObject.transform.DOLocalRotate(afterTog,0.15f).SetEase(Ease.InOutSine);

                audioSource.GetComponent<AudioSource>().PlayOneShot(MainSystemController.MainController._SoundSystem.machineUseSound);
                audioSource.GetComponent<AudioSource>().PlayOneShot(frothEffectStartSound);
                audioSource.GetComponent<AudioSource>().PlayOneShot(frotheffectLoopSound, 0.5f);
            }
        }
    }
}
