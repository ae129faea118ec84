/*
 * Asset holding two prefab references: a ghost prefab and a spawn prefab.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "Building Ghost Data", menuName = "New Building Data")]
public class BuildingGhostData : ScriptableObject
{
  public GameObject ghostPrefab;
  public GameObject spawnPrefab;
  
}
