/*
 * Each frame, eases an AudioSource's volume toward a normal fill level, a louder fast-fill level,
 * or silence. Other code picks the clip, starts playback and switches the mode.
 */
using UnityEngine;

public class FillSoundController : MonoBehaviour
{
    public bool fillSoundEnabled;
    public bool fillFast;

    public AudioSource s;
    private float normalFillingVolLevel=.35f;
    private float fasterFillingVolLevel = 0.15f;
    void Update()
    {
        if (fillSoundEnabled == true)
        {
            if (fillFast == false)
            {
                // Lerping by 4·deltaTime eases toward the target: at 60 fps each frame closes
                // about 6.7% of the gap to 0.35.
                s.volume = Mathf.Lerp(s.volume, normalFillingVolLevel,4* Time.deltaTime);
            }
            else
            {
                // Fast filling aims at 0.35 + 0.15 = 0.5.
                s.volume = Mathf.Lerp(s.volume, normalFillingVolLevel+ fasterFillingVolLevel,4* Time.deltaTime);
            }
        }
        else
        {
            // Fading out uses a factor of 5, so it falls slightly faster than the fade in.
            s.volume = Mathf.Lerp(s.volume, 0,5f* Time.deltaTime);
        }
    }

    /// <summary>
    /// Only 1 selects normal speed; any other value, 0 included, selects fast.
    /// </summary>
    public void SetFastFill(int e)
    {
        if (e == 1)
        {
            fillFast = false;
        }
        else
        {
            fillFast = true;
        }
    }

    public void PlayFillSound()
    {
        if (s.isPlaying == false)
        {
            s.Play();
        }
    }

    public void SetFillSound(AudioClip c)
    {
        if (s.clip != c)
        {
            s.clip = c;
        }

    }
}
