using UnityEngine;
using UnityEngine.UI;

public class TemperaturePointerController : MonoBehaviour
{
    public Slider tempSlider;
    public GameObject pointerObject;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        pointerObject.transform.localEulerAngles = new Vector3(0, 180, angleCalculations(tempSlider.value));

    }


    private float angleCalculations(float t)
    {
        if (t > 42.0f)
        {
            t = 40.0f;
        }else if(t < 30.0f)
        {
            t = 20.0f;
        }

        // 34 gives 0°, 36 gives 90° and 38 gives 180°. LerpAngle clamps the fraction, so anything
        // below 34 stays at 0° and anything above 38 stays at 180°.
        return Mathf.LerpAngle(0.0f, 180.0f, ((t - 34.0f) / 4.0f));
    }

}
