using System.Collections.Generic;
using UnityEngine;


//Sets the flag for the building system when the detector has collided/triggered.
//For a specific object set the flag to true and also specify the targeted game object which this object has collided to.
public class BuildingCollision2 : MonoBehaviour
{
    BuildManager buildMan;                                              //Instance of BuildManager class

    bool isCollided;                                                    //Flag to manage if this object has collided o triggered to the required game object
    public GameObject requiredObject;                                   //The required object that has to collide with this object
    public int requiredObjectCount;                                     //The number of required objects that has to collide with the building
    public List<GameObject> currentCollidingObjectsList = new List<GameObject>();    //The list of game objects that are colliding with a specific object.
                                                                                     //Now the game objects in this list can have 2 possibilities
                                                                                     //1. Objects that are overlapping/blocking with the building (I call it 'blocking collusion')
                                                                                     //2. Objects that are sitting on top of the building (I call it 'support collusion')

    public string requiredObjectName_1, requiredObjectName_2, requiredObjectName_3;         //Name of the required game objects to collide with this object
    public string targetObjectName = "";                                //Stores the name of the object this particular object has collided to.

    bool isInWater;     //Is the building colliding with water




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
        targetObjectName = "";
    }


    /// <summary>
    /// FixedUpdate runs before the collision callbacks of each physics step, so the list is rebuilt
    /// every step and holds only objects still touching.
    /// </summary>
    private void FixedUpdate()
    {
        currentCollidingObjectsList.Clear();
    }


    //Check whether the building object is in water.
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 4)        //Water
        {
            isInWater = true;
        }
        
        // An object with this exact name never counts terrain water on layer 22; layer 4 still
        // sets the flag for it.
        if (gameObject.name != "TentClothPlacementFake_(Ghost)" && other.gameObject.layer == 22)    // Terrain water using TerrainWater
        {
            isInWater = true;
        }
    }


    /// <summary>
    /// Any trigger leaving clears the flag. A water trigger that still overlaps sets it again on
    /// its next OnTriggerStay.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        isInWater = false;
    }




    /// <summary>
    /// Colliders that pass the filter are listed whether or not they are required objects. The flag
    /// is raised only for a name match.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        //Check that the root of the colliding object is not the player,
        //that the colliding object is not in layer 19
        //and that the collider is not tagged as terrain.
        if (collision.gameObject.transform.root.gameObject.tag != "Player"
            && collision.gameObject.layer != 19
            && collision.collider.gameObject.tag != buildMan.TerrainCollisionTag)
        {
            currentCollidingObjectsList.Add(collision.gameObject);


            // Only counts 1 to 3 compare names. Any other count never raises the flag.
            if (requiredObjectCount == 1)
            {
                //Check whether the colliding object is our required object
                if (collision.collider.gameObject.name == requiredObjectName_1)
                {
                    //Raise the flag to say I have detected our required object
                    isCollided = true;

                    //Also set the game object that this object has collided to
                    requiredObject = collision.collider.gameObject;

                    targetObjectName = collision.collider.gameObject.name;


                    // posYFactor on the shared BuildManager follows the matched name slot. If
                    // several required objects touch in one step, the last callback decides.
                    if (collision.collider.gameObject.name == requiredObjectName_1)
                        buildMan.posYFactor = buildMan.requiredObjectPosY_1;
                }
            }


            else if(requiredObjectCount == 2)
            {
                //Check whether the colliding object is our required object
                if (collision.collider.gameObject.name == requiredObjectName_1 || collision.collider.gameObject.name == requiredObjectName_2)
                {
                    //Raise the flag to say I have detected our required object
                    isCollided = true;

                    //Also set the game object that this object has collided to
                    requiredObject = collision.collider.gameObject;

                    targetObjectName = collision.collider.gameObject.name;


                    if (collision.collider.gameObject.name == requiredObjectName_1)
                        buildMan.posYFactor = buildMan.requiredObjectPosY_1;

                    else if (collision.collider.gameObject.name == requiredObjectName_2)
                        buildMan.posYFactor = buildMan.requiredObjectPosY_2;
                }
            }


            else if (requiredObjectCount == 3)
            {
                //Check whether the colliding object is our required object
                if (collision.collider.gameObject.name == requiredObjectName_1 || collision.collider.gameObject.name == requiredObjectName_2 || collision.collider.gameObject.name == requiredObjectName_3)
                {
                    //Raise the flag to say I have detected our required object
                    isCollided = true;

                    //Also set the game object that this object has collided to
                    requiredObject = collision.collider.gameObject;

                    targetObjectName = collision.collider.gameObject.name;


                    if (collision.collider.gameObject.name == requiredObjectName_1)
                        buildMan.posYFactor = buildMan.requiredObjectPosY_1;

                    else if (collision.collider.gameObject.name == requiredObjectName_2)
                        buildMan.posYFactor = buildMan.requiredObjectPosY_2;

                    else if (collision.collider.gameObject.name == requiredObjectName_3)
                        buildMan.posYFactor = buildMan.requiredObjectPosY_3;
                }
            }
        }
    }


    /// <summary>
    /// Any collision ending resets the state and the shared posYFactor. A required object still
    /// touching restores them on its next OnCollisionStay.
    /// </summary>
    private void OnCollisionExit()
    {
        isCollided = false;
        requiredObject = null;
        targetObjectName = "";
        buildMan.posYFactor = 0;
    }
}
