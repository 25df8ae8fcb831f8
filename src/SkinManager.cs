/*
 * Holds an inspector-assigned array of plane skin materials; its Start and Update do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class SkinManager : MonoBehaviour
{
	public Material[] planeSkins;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}
}
