/*
 * Reports which floor the player stands on by writing this trigger's floorId into the shared
 * utilityController.playerFloorId when the player enters, and -1 when the player exits. Every
 * second a coroutine briefly turns the collider off, clears the floor id and turns the collider
 * back on. This lets a player still inside be detected again.
 */
using System.Collections;
using static MainSystemController;
using UnityEngine;

public class PlayerDetector : MonoBehaviour
{
    public int floorId;

    void Start()
    {
        StartCoroutine("ResetDetector");
    }

    /// <summary>
    /// Each cycle waits one second plus two frames. The coroutine then starts itself again by name,
    /// so it keeps looping while the component is active.
    /// </summary>
    public IEnumerator ResetDetector()
    {
        yield return new WaitForSeconds(1);
        GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForEndOfFrame();
        // The id is cleared while the collider is off, so for a frame no floor is reported until a
        // trigger sets it again.
        if (MainController.utilityController != null)
        {
            MainController.utilityController.playerFloorId = -1;
        }

        yield return new WaitForEndOfFrame();

        GetComponent<BoxCollider>().enabled = true;
        StartCoroutine("ResetDetector");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (MainController.utilityController != null)
            {
                MainController.utilityController.playerFloorId = floorId;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (MainController.utilityController != null)
            {
                MainController.utilityController.playerFloorId = -1;
            }
        }
    }
}
