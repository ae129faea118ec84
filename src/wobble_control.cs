/*
 * Drives a liquid material each frame. Motion since the last frame is turned into a decaying sine
 * wobble, which is written to the shader's x and z floats. The fill edge and colour are eased
 * toward targets set by SetFill and SetColor. Awake reads the material's current edge and colour
 * first, so tweening starts from them. Unscaled time is used, so the liquid still moves at a time
 * scale of zero.
 */
using UnityEngine;

public class wobble_control : FillAnimationControl
{

    private Renderer rend;
    public float max_wobble = 0.03f;
    public float wobble_speed = 1f;
    public float recovery = 1f;
    Vector3 lastPos;
    Vector3 velocity;
    Vector3 lastRot;
    Vector3 angular_velocity;
    float wobble_amount_x;
    float wobble_amount_z;
    float wobble_amount_to_add_x;
    float wobble_amount_to_add_z;
    float pulse;
    float time = 0.5f;
    float fillScale = 100f;
    public Color liquidColor = Color.black;
    [HideInInspector]
    private Color TweeningColorVal = Color.black;
    public Color espressoColor = new Vector4(0.007843138f, 0f, 0f, 0f);

    public float minEdge;
    public float maxEdge;
    [HideInInspector]
    public float fillAmount;
    [HideInInspector]
    private float TweeningEdgeVal;

    void Awake()
    {
        int number = Random.Range(10000,99999);
        rend = GetComponent<Renderer>();
        minEdge = 0f;
        TweeningEdgeVal = rend.material.GetFloat("Vector1_EBC98B95");
        TweeningColorVal = rend.material.GetColor("Color_D63FD7B");
        fillAmount = TweeningEdgeVal;
        liquidColor = TweeningColorVal;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
            time += Time.unscaledDeltaTime;
            // The stored wobble decays toward zero at a rate set by recovery. It is then
            // multiplied by a sine at wobble_speed cycles per second.
            wobble_amount_to_add_x = Mathf.Lerp(wobble_amount_to_add_x, 0, Time.unscaledDeltaTime * (recovery));
            wobble_amount_to_add_z = Mathf.Lerp(wobble_amount_to_add_z, 0, Time.unscaledDeltaTime * (recovery));
            
            pulse = 2 * Mathf.PI * wobble_speed;
            wobble_amount_x = wobble_amount_to_add_x * Mathf.Sin(pulse * time);
            wobble_amount_z = wobble_amount_to_add_z * Mathf.Sin(pulse * time);

            rend.material.SetFloat("x", wobble_amount_x);
            rend.material.SetFloat("z", wobble_amount_z);

            // Velocity points from the current position back toward the last one. Angular velocity
            // is a raw per-frame Euler difference, not a per-second rate.
            velocity = (lastPos - transform.position) / Time.unscaledDeltaTime;
            angular_velocity = transform.rotation.eulerAngles - lastRot;


            // Each impulse is clamped to plus or minus max_wobble. Spin about z feeds the x sway
            // and spin about x feeds the z sway, each weighted by 0.2.
            wobble_amount_to_add_x += Mathf.Clamp((velocity.x + (angular_velocity.z * 0.2f)) * max_wobble, -max_wobble, max_wobble);
            wobble_amount_to_add_z += Mathf.Clamp((velocity.z + (angular_velocity.x * 0.2f)) * max_wobble, -max_wobble, max_wobble);

            lastPos = transform.position;
            lastRot = transform.rotation.eulerAngles;

            TweeningEdgeVal = Mathf.Lerp(TweeningEdgeVal , fillAmount, 2f * Time.unscaledDeltaTime);
            TweeningColorVal = Color.Lerp(TweeningColorVal, liquidColor, Time.unscaledDeltaTime / 2);

            rend.material.SetFloat("Vector1_EBC98B95",TweeningEdgeVal);
            rend.material.SetColor("Color_D63FD7B",TweeningColorVal);
    }

    public override void SetFill(int val)
    {
        // For example, val 50 gives val_scale 2, so the edge is minEdge plus half of maxEdge. The
        // result is capped at 90% of maxEdge.
        float val_scale = fillScale / (float)val;
        float edgeVal = minEdge + (maxEdge / val_scale);
        float cap = maxEdge * 0.9f;
        if(edgeVal >= cap)
        {
            edgeVal = cap;
        }
        fillAmount = edgeVal;
    }

    public override void SetColor(Color[] val)
    {
        liquidColor = AverageColour(val);
    }

    /// <summary>
    /// Only red, green and blue are averaged, and the result's alpha is 1. An empty array gives
    /// black.
    /// </summary>
    Color AverageColour(Color[] colours) {
            float red=0, green=0, blue=0;
            float length;
            foreach(Color c in colours){
                red+=c.r;
                green+=c.g;
                blue+=c.b;
            }
            length = colours.Length
                ;
            if (colours.Length == 0) {return new Color(0,0,0); }
            return new Color(red/length, green/length, blue/length);
        }
    
}
