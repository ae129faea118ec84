using UnityEngine;

public class Rotate_self : MonoBehaviour
{
    float angle;
    public float x = -1;
    public float y = -1;
    public float z = -1;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        angle += Time.deltaTime * speed;
        if(angle > 360)
        {
            angle = 0;
        }
        // -1 marks the spinning axis, and the other two stay as fixed Euler angles. If several are
        // -1, the z check runs last and wins.
        if(x == -1)
        {
            transform.rotation = Quaternion.Euler(angle, y, z);
        }
        if(y == -1)
        {
            transform.rotation = Quaternion.Euler(x, angle, z);
        }
        if(z == -1)
        {
            transform.rotation = Quaternion.Euler(x, y, angle);
        }
    }
}
