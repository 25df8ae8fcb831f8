/*
 * Every frame, copies mainObject's own active flag onto objectToshow, ignoring whether
 * mainObject's parents are active.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowIfActive : MonoBehaviour
{
	public GameObject mainObject;

	public GameObject objectToshow;

	public virtual void Update()
	{
		objectToshow.SetActive(mainObject.activeSelf);
	}
}
