/*
 * Runs background traffic on four lines. Start copies each line's transform into startPositions
 * and launches one looping coroutine per line by name. Each loop shows one random car model from
 * its pool. If the line is not flagged busy, it slides that line's traffic object along local Z
 * with DOTween. The loop then waits for the travel time plus one second and starts a new copy of
 * itself, so each line keeps spawning while this object runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class TrafficController : MonoBehaviour
{
    //Start position of each line, taken from the lines on Start.
    public Transform[] startPositions;
    
    //The moving traffic object of each line.
    public GameObject[] trafficObjects;
    
    //The lines where cars head.
    public GameObject[] Lines;

    //Detect whether the current horizontal line has car or not. 
    public bool[] isLineBusy;

    //The Car,Truck pool of each line.
    public GameObject[] carStock_Line1;
    public GameObject[] carStock_Line2;
    public GameObject[] carStock_Line3;
    public GameObject[] carStock_Line4;

    void Start()
    {
        // Lines needs at least as many entries as startPositions, or the index goes out of range.
        for (int i = 0; i < startPositions.Length; i++)
        {
            startPositions[i] = Lines[i].transform;
        }

        StartCoroutine("TrafficCreator_Line1");
        StartCoroutine("TrafficCreator_Line2");
        StartCoroutine("TrafficCreator_Line3");
        StartCoroutine("TrafficCreator_Line4");
    }

	private void Update()
	{
	}

    // Spawn Car on Line 1
	public IEnumerator TrafficCreator_Line1()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 5f));
        for (int i = 0; i < carStock_Line1.Length; i++)
        {
            carStock_Line1[i].SetActive(false);
        }
        // Hides every model, then shows one. The int overload of Range excludes its upper bound,
        // so the index is valid as long as the pool has at least one entry.
        carStock_Line1[UnityEngine.Random.Range(0, carStock_Line1.Length)].SetActive(true);
        float travelTime = UnityEngine.Random.Range(minTravelTime, maxTravelTime);

        //Check Line 1 Busy!
        if (!isLineBusy[0])
        {
            CreateNewTraffic(0, travelTime);
        }
        else
        {
            // A busy line spawns nothing and loops again after 5 + 1 = 6 seconds, instead of a
            // full travel time.
            travelTime = 5f;
        }
        // Example: travelTime 20 gives a 20-second move, and the loop restarts 21 seconds later;
        // the new run then adds its own start delay before spawning.
        yield return new WaitForSeconds(travelTime + 1f);
        StartCoroutine("TrafficCreator_Line1");
    }

    // Spawn Car on Line 2
    public IEnumerator TrafficCreator_Line2()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < carStock_Line2.Length; i++)
        {
            carStock_Line2[i].SetActive(false);
        }
        carStock_Line2[UnityEngine.Random.Range(0, carStock_Line2.Length)].SetActive(true);
        float travelTime = UnityEngine.Random.Range(minTravelTime, maxTravelTime);

        if (!isLineBusy[1])
        {
            CreateNewTraffic(1, travelTime);
        }
        yield return new WaitForSeconds(travelTime + 1f);
        StartCoroutine("TrafficCreator_Line2");
    }

	// Spawn Car on Line 3
	public IEnumerator TrafficCreator_Line3()
	{
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < carStock_Line3.Length; i++)
        {
            carStock_Line3[i].SetActive(false);
        }
        carStock_Line3[UnityEngine.Random.Range(0, carStock_Line3.Length)].SetActive(true);
        float travelTime = UnityEngine.Random.Range(minTravelTime, maxTravelTime);
        if (!isLineBusy[2])
        {
            CreateNewTraffic(2, travelTime);
        }
        yield return new WaitForSeconds(travelTime + 1f);
        StartCoroutine("TrafficCreator_Line3");
    }


	// Spawn Car on Line 4
	public IEnumerator TrafficCreator_Line4()
	{
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < carStock_Line4.Length; i++)
        {
            carStock_Line4[i].SetActive(false);
        }
        carStock_Line4[UnityEngine.Random.Range(0, carStock_Line4.Length)].SetActive(true);
        float travelTime = UnityEngine.Random.Range(minTravelTime, maxTravelTime);
        if (!isLineBusy[3])
        {
            CreateNewTraffic(3, travelTime);
        }
        yield return new WaitForSeconds(travelTime + 1f);
        StartCoroutine("TrafficCreator_Line4");
    }

    public void CreateNewTraffic(int lineId, float travelTime)
    {
        // Each spawn restarts from the line's local origin and moves linearly to Z 1000 over
        // travelTime seconds.
        trafficObjects[lineId].transform.localPosition = Vector3.zero;
        float targetPosition = 0f;
        if (lineId == 0 || lineId == 1)
        {
            targetPosition = 1000f;
        }

        else
        {
            targetPosition = 1000f;
        }
        trafficObjects[lineId].transform.DOLocalMoveZ(targetPosition, travelTime, false).SetEase(Ease.Linear);
    }

    // Min & Max travel time of the Traffic (in seconds)
    float minTravelTime = 15f;
    float maxTravelTime = 30f;
}
