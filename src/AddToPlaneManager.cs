/*
 * Registers this object's Targetable component with the shared PlanesManager when it starts.
 */
using System;
using UnityEngine;

[Serializable]
public class AddToPlaneManager : MonoBehaviour
{
	public virtual void Start()
	{
		PlanesManager.instance.AddPlane((Targetable)GetComponent(typeof(Targetable)));
	}
}
