/*
 * Tracks, through Unity physics callbacks, whether this object overlaps triggers on layers 4 or 22
 * or touches colliders other than the player's, layer 19 or terrain-tagged ones.
 */
using UnityEngine;

public class BuildingCollision : MonoBehaviour
{
    private bool isCollided;
    private bool isInWater;
    private BuildManager buildMan;

    public bool Collided()
    {
        return isCollided;
    }

    public bool InWater()
    {
        return isInWater;
    }

    private void Start()
    {
        buildMan = MainSystemController.MainController._BuildManager.GetComponent<BuildManager>();
    }

    private void OnTriggerStay(Collider other)
    {
        // Any trigger exit clears this flag, even one from a trigger on another layer.
        if (other.gameObject.layer == 4 || other.gameObject.layer == 22)
        {
            isInWater = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        isInWater = false;
    }

    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.transform.root.gameObject.tag != "Player" && collision.gameObject.layer != 19 && collision.collider.gameObject.tag != buildMan.TerrainCollisionTag)
        {
            isCollided = true;
        }
    }

    /// <summary>
    /// Clears on any contact ending, though a remaining contact sets it again on its next stay
    /// callback.
    /// </summary>
    private void OnCollisionExit()
    {
        isCollided = false;
    }
}
