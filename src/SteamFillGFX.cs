/*
 * Raises and lowers a steam effect to a height set by a 0–100 level, and shows an extra effect
 * only when opacity passes 30. SetFill and SetOpacity store values that Update turns into smooth
 * motion each frame.
 */
using System;
using UnityEngine;

public class SteamFillGFX : FillAnimationControl
{
    [Range(0, 100)]
    public float steamLevel;

    [Range(0, 100)]
    public float opacityLevel;

    public GameObject steamEffect;
    public GameObject steamEffectFX;
    ParticleSystem steamEffectParticle;

    public float maxY;
    public float minY;

    // Use this for initialization
    void Start()
    {
        if (steamEffect != null && steamEffect.GetComponent<ParticleSystem>())
        {
            steamEffectParticle = steamEffect.GetComponent<ParticleSystem>();
        }

    }

    // Update is called once per frame
    void Update()
    {
        float difference = Mathf.Abs(maxY - minY);

        // The target height is the level times the min–max span over 100, clamped to that range;
        // with minY 0, maxY 0.1 and level 50 it is 0.05. Lerping by 4 × deltaTime eases toward it.
        steamEffect.transform.localPosition = Vector3.Lerp(steamEffect.transform.localPosition, new Vector3(steamEffect.transform.localPosition.x, Mathf.Clamp(steamLevel * difference/100, minY, maxY), steamEffect.transform.localPosition.z), 4f * Time.deltaTime);
    }

    public override void SetFill(int val)
    {
        steamLevel = val;
    }

    public override void SetOpacity(float val)
    {
        opacityLevel = val;

        // An opacity of exactly 30 counts as hidden.
        if (val > 30f)
        {
            if (steamEffectFX != null)
            {
                steamEffectFX.SetActive(true);
            }
        }
        else
        {
            if (steamEffectFX != null)
            {
                steamEffectFX.SetActive(false);
            }
        }
    }
}
