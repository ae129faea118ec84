/*
 * Flickers a light each frame. It samples Perlin noise at a random x and the current time, then
 * maps the result between minIntensity and maxIntensity.
 */
using UnityEngine;

public class FireLightScript : MonoBehaviour
{
    public Light fireLight;
    public float minIntensity = 0.25f;
    public float maxIntensity = 0.5f;
    private float random;

    void Update()
    {
        random = Random.Range(0.0f, 150.0f);
        float noise = Mathf.PerlinNoise(random, Time.time);
        // PerlinNoise gives roughly 0 to 1, so with the defaults a noise of 0.5 yields an
        // intensity of 0.375.
        fireLight.GetComponent<Light>().intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
    }
}
