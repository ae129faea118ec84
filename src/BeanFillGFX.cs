using UnityEngine;

/// <summary>
/// Moves the bean model between minY and maxY to show beanLevel, easing rather than jumping.
/// </summary>
public class BeanFillGFX : FillAnimationControl
{
    [Range(0, 100)]
    public float beanLevel;
    public GameObject beanModels;
    public float maxY;
    public float minY;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // With minY 0 and maxY 2, level 50 targets y = 1; the target is clamped, so a nonzero minY
        // shifts nothing but the floor.
        float topSpace = Mathf.Abs(maxY - minY);
        // Lerp factor 4 * deltaTime closes about 4/60 of the gap per frame at 60 fps.
        beanModels.transform.localPosition = Vector3.Lerp(beanModels.transform.localPosition, new Vector3(beanModels.transform.localPosition.x, Mathf.Clamp((beanLevel * topSpace) / 100, minY, maxY), beanModels.transform.localPosition.z), 4 * Time.deltaTime);
    }


    public override void SetFill(int val)
    {
        beanLevel = val;
    }
}
