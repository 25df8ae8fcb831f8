/*
 * Starts an endless coroutine. It waits a random time between minTime and maxTime seconds, spawns
 * a random prefab at a random place, then repeats.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class SpawnLighting : MonoBehaviour
{
	public float minTime;

	public float maxTime;

	public GameObject[] prefabs;

	public Transform[] places;

	public SpawnLighting()
	{
		minTime = 5f;
		maxTime = 10f;
	}

	public virtual void Start()
	{
		StartCoroutine(Spawn());
	}

	public virtual IEnumerator Spawn()
	{
		for (;;)
		{
			// With the defaults the wait is 5 to 10 seconds; the loop runs until the object is
			// deactivated or destroyed.
			yield return new WaitForSeconds(Random.Range(minTime, maxTime));
			// The integer Random.Range excludes its upper bound, so each index is in range as long
			// as both arrays are non-empty.
			Transform place = places[Random.Range(0, places.Length)];
			Instantiate(prefabs[Random.Range(0, prefabs.Length)], place.position, place.rotation);
		}
	}
}
