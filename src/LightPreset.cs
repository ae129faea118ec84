/*
 * Holds the colour gradients that LightManager samples at the time of day scaled to 0–1, and is
 * created from the Scriptables asset menu.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName ="Light Preset", menuName ="Scriptables/Light Preset", order =1)]
[Serializable]
public class LightPreset : ScriptableObject
{
    public Gradient AmbientColour;
    public Gradient DirectionalColour;
    public Gradient FogColour;
    public Gradient SkyboxExposure;
    public Gradient AmbientSky;
    public Gradient AmbientEquator;
    public Gradient AmbientGround;
    public Gradient FencesTintColor;
}
