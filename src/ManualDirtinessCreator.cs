/*
 * Scatters dirt objects over a set of scene positions through the shared cleaning controller, once
 * per stage per device. Start schedules SpawnGarbage unless the object is tutorial garbage.
 * SpawnGarbage checks a PlayerPrefs flag keyed by scene and object name and sets it after placing,
 * so the dirt is created only on the first visit. SpawnTutorialGarbage uses the same placement
 * rules but neither reads nor writes that flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManualDirtinessCreator : MonoBehaviour
{
    public bool isInitial;
    public Transform[] dirtPositions;
    /// <summary>
    /// Built in Start, so SpawnGarbage must not run before Start; two objects with the same name in
    /// the same scene share one key.
    /// </summary>
    string stageId;
    public bool isTutorialGarbage;
    /// <summary>
    /// These counters are fields shared by both spawn methods and are never reset, so the
    /// guaranteed broom and pickup pieces are handed out only once per component.
    /// </summary>
    int initialReqBroomCount = 6;
    int initialReqPickCount = 6;

     void Start()
    {
        stageId = "CleannessStageId_" + SceneManager.GetActiveScene().name + "_" + gameObject.name;
        if (isInitial)
        {
            if (!isTutorialGarbage)
            {
                // Initial dirt waits three seconds, other dirt a tenth of a second, giving
                // MainController and its cleaning controller time to be set up first.
                Invoke("SpawnGarbage", 3);
            }
        }
        else
        {
            if (!isTutorialGarbage)
            {
                Invoke("SpawnGarbage", 0.1f);
            }
        }
    }

    public void SpawnTutorialGarbage()
    {
        for (int i = 0; i < dirtPositions.Length; i++)
        {
            // With twelve or more positions the first six get broom dirt, the next six pickup dirt
            // and the rest a random type; for example 15 positions give 6 broom, 6 pickup and 3
            // random.
            if (dirtPositions.Length >= 12)
            {
                if (initialReqBroomCount > 0)
                {
                    MainSystemController.MainController.cleaningController.CreateDirt(dirtPositions[i].position, Quaternion.Euler(0, Random.rotation.y, 0), DirtType.broom, true);
                    initialReqBroomCount--;
                }
                else if (initialReqPickCount > 0)
                {
                    MainSystemController.MainController.cleaningController.CreateDirt(dirtPositions[i].position, Quaternion.Euler(0, Random.rotation.y, 0), DirtType.pickup, true);
                    initialReqPickCount--;
                }
                else
                {
                    // The integer overload of Random.Range excludes its upper bound, so the cast
                    // picks one of the DirtType values 0, 1 or 2.
                    MainSystemController.MainController.cleaningController.CreateDirt(dirtPositions[i].position, Quaternion.Euler(0, Random.rotation.y, 0), (DirtType)Random.Range(0, 3), true);
                }
            }
            else
            {
                // With fewer than twelve positions each one has a one-in-three chance of a random
                // type and otherwise gets broom dirt.
                if (Random.Range(0, 3) == 0)
                {
                    MainSystemController.MainController.cleaningController.CreateDirt(dirtPositions[i].position, Quaternion.Euler(0, Random.rotation.y, 0), (DirtType)Random.Range(0, 3), true);
                }
                else
                {
                    MainSystemController.MainController.cleaningController.CreateDirt(dirtPositions[i].position, Quaternion.Euler(0, Random.rotation.y, 0), DirtType.broom, true);
                }
            }
        }
    }
    public void SpawnGarbage()
    {
        if (!isTutorialGarbage)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a stage that was never cleaned up
            // spawns its dirt here.
            if (PlayerPrefs.GetInt(stageId) == 0)
            {
                for (int i = 0; i < dirtPositions.Length; i++)
                {
                    if (dirtPositions.Length >= 12)
                    {
                        if (initialReqBroomCount > 0)
                        {
                            MainSystemController.MainController.cleaningController.CreateDirt(dirtPositions[i].position, Quaternion.Euler(0, Random.rotation.y, 0), DirtType.broom, true);
                            initialReqBroomCount--;
                        }
                        else if (initialReqPickCount > 0)
                        {
                            MainSystemController.MainController.cleaningController.CreateDirt(dirtPositions[i].position, Quaternion.Euler(0, Random.rotation.y, 0), DirtType.pickup, true);
                            initialReqPickCount--;
                        }
                        else
                        {
                            MainSystemController.MainController.cleaningController.CreateDirt(dirtPositions[i].position, Quaternion.Euler(0, Random.rotation.y, 0), (DirtType)Random.Range(0, 3), true);
                        }
                    }
                    else
                    {
                        if (Random.Range(0, 3) == 0)
                        {
                            MainSystemController.MainController.cleaningController.CreateDirt(dirtPositions[i].position, Quaternion.Euler(0, Random.rotation.y, 0), (DirtType)Random.Range(0, 3), true);
                        }
                        else
                        {
                            MainSystemController.MainController.cleaningController.CreateDirt(dirtPositions[i].position, Quaternion.Euler(0, Random.rotation.y, 0), DirtType.broom, true);
                        }
                    }
                }
                // Marks the stage so later loads skip spawning, even before any of the dirt is
                // cleaned.
                PlayerPrefs.SetInt(stageId, 1);
            }
        }
    }
      void Update()
    {
        
    }
}
