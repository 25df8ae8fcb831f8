using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlanesManager : MonoBehaviour
{
	public static PlanesManager instance;

	// The camera that draws the GUI; touch points are mapped through it.
	public Camera guiCamera;

	public List<Targetable> planes = new List<Targetable>();

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void AddPlane(Targetable plane)
	{
		planes.Add(plane);
	}

	public static Camera GetGUICam()
	{
		return instance.guiCamera;
	}
}
