using System;
using UnityEngine;

[Serializable]
public class FlightCamera2D : MonoBehaviour
{
	public Transform target;

	public virtual void Update()
	{
		// Follows the target across the screen plane and keeps its own depth.
		transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
	}
}
