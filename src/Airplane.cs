/*
 * Each Update clamps the object's height to the band from minHeight to maxHeight; if minHeight is
 * above maxHeight, y becomes minHeight.
 */
using System;
using UnityEngine;

[Serializable]
public class Airplane : MonoBehaviour
{
	public float minHeight;

	public float maxHeight;

	public virtual void Update()
	{
		Vector3 position = transform.position;
		position.y = Math.Max(minHeight, Math.Min(maxHeight, position.y));
		transform.position = position;
	}
}
