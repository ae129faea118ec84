/*
 * Each frame, eases the object's x position toward min_x or max_x. Once x comes within 0.1 of the
 * current target, the target switches to the other bound.
 */
using UnityEngine;

public class Move_left_right : MonoBehaviour
{
    bool is_left = true;
    public float speed;
    public float min_x;
    public float max_x;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float x = transform.position.x;
        if (is_left) {
            // A lerp slows as it nears the target, so the 0.1 margin lets the switch happen before
            // the motion stalls.
            x = Mathf.Lerp(x, min_x, Time.deltaTime * speed);
            if (x < (min_x + 0.1f))
            {
                is_left = false;
            }
        } else {
            x = Mathf.Lerp(x, max_x, Time.deltaTime * speed);
            if (x > (max_x - 0.1f))
            {
                is_left = true;
            }
        }
        transform.position = new Vector3(x, transform.position.y, transform.position.z);

    }
}
