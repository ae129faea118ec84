using System.Linq;
using UnityEngine;


//This class fascilitate having a list of all furnitures to change their layers. 
//The list of furniture are the game objects gathered from the FrameData class.
//For example, we can have a list of all furnitures that has gameObject.layer = 8
//and change their gameObjects layers to 20 (Ghost layer) in FrameData class.
//This is the only way I could fascilitate the need and is really easy to work with!
//Note that when I change the layer of my main parent furniture object all the child objects
//which have the same layer will also change the layer.
public class BuildingList
{
    public GameObject buildingGameObject;           //Main root game object of the furniture
    public string buildingName;                     //Name of the mari root furniture

    /// <summary>
    /// Returns a new BuildingList with the same two values. GameObject is a reference type, so both
    /// instances point at the same scene object.
    /// </summary>
    public BuildingList Constructor()
    {
        //Prepare a list of furniture game objects along with the names
        BuildingList buildingGameObjectsAndNamesList = new BuildingList
        {
            buildingGameObject = buildingGameObject,
            buildingName = buildingName
        };

        return buildingGameObjectsAndNamesList;
    }
}
