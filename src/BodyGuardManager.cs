/*
 * Scene-wide singleton that turns bodyGuardLevel into a rest time and a movement speed. A higher
 * level gives a shorter rest, and at levels 0 to 2 a faster speed.
 */
using UnityEngine;

public class BodyGuardManager : MonoBehaviour
{
    public static BodyGuardManager instance;
    public Transform exitPos;

    CafeController cafeController;

    public int bodyGuardLevel = 0;

    void Awake()
    {
        // The last instance to run Awake becomes the static instance.
        instance = this;
    }

    public void Initialize(CafeController cafecontroller)
    {
        cafeController = cafecontroller;
    }

    /// <summary>
    /// Start replaces whatever controller Initialize stored with the main controller's
    /// cafeController.
    /// </summary>
    void Start()
    {
        cafeController = MainSystemController.MainController.cafeController;
    }

    float bodyGuardSpeed = 5f;
    /// <summary>
    /// Level 0 gives 45 seconds, 1 gives 30, 2 gives 15, and 3 or any other level gives 5.
    /// </summary>
    public float GetBodyGuardRestTime()
    {
        if (bodyGuardLevel == 0)
        {
            return 45f;
        }
        else if (bodyGuardLevel == 1)
        {
            return 30f;
        }
        else if (bodyGuardLevel == 2)
        {
            return 15f;
        }
        else if (bodyGuardLevel == 3)
        {
            return 5f;
        }

        return 5f;
    }
    /// <summary>
    /// At levels 0 to 2, running is 1 faster than walking: 4 and 3, 5 and 4, 6 and 5. Level 3 and
    /// any other level return 5 whether running or not.
    /// </summary>
    public float GetBodyGuardSpeed(bool isRunning)
    {
        if (bodyGuardLevel == 0)
        {
            if (isRunning == true)
            {
                return 4f;
            }
            else
            {
                return 3f;
            }
        }
        else if (bodyGuardLevel == 1)
        {
            if (isRunning == true)
            {
                return 5f;
            }
            else
            {
                return 4f;
            }
        }
        else if (bodyGuardLevel == 2)
        {
            if (isRunning == true)
            {
                return 6f;
            }
            else
            {
                return 5f;
            }
        }
        else if (bodyGuardLevel == 3)
        {
            return 5f;
        }
        else
        {
            return 5f;
        }
    }
}
