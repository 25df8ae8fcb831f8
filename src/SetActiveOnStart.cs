/*
 * Activates the darkness object when this component starts.
 */
using System;
using UnityEngine;

[Serializable]
public class SetActiveOnStart : MonoBehaviour
{
	public GameObject darkness;

	public virtual void Start()
	{
		darkness.SetActive(true);
	}
}
