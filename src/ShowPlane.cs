/*
 * Cycles through a set of plane objects, keeping only the one at planeID active and showing its
 * name in a UI Text; Next and Prev step by one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ShowPlane : MonoBehaviour
{
	public int planeID;

	public GameObject[] planes;

	public string[] planesName;

	public Text planesText;

	public virtual void Start()
	{
		Activate();
	}

	public virtual void Update()
	{
	}

	public virtual void NextPlane()
	{
		planeID++;
		Activate();
	}

	public virtual void PrevPlane()
	{
		planeID--;
		Activate();
	}

	public virtual void Activate()
	{
		// Wraps planeID into range; with 4 planes, -1 becomes 3 and 4 becomes 0.
		planeID = (planeID + planes.Length) % planes.Length;
		int i = 0;
		
		for (int length = planes.Length; i < length; i++)
		{
			planes[i].SetActive(i == planeID);
			// planesName is indexed by the same planeID, so it needs an entry for each plane.
			planesText.text = planesName[planeID];
		}
	}
}
