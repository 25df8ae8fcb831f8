/*
 * Spins the object every frame about the rotate axis, in world or local space depending on
 * spaceWorld, at speed degrees per second.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class RotateSlowly : MonoBehaviour
{
	public float speed;

	public Vector3 rotate;

	public bool spaceWorld;

	public bool fastRotate;

	public RotateSlowly()
	{
		speed = 5f;
	}

	public virtual void Update()
	{
		transform.Rotate(rotate, speed * Time.deltaTime, spaceWorld ? Space.World : Space.Self);
		// Speed is reset every frame after rotating, so any inspector value is overwritten: 40
		// when fastRotate is set, 5 otherwise, taking effect from the next frame.
		if (fastRotate)
			speed = 40f;
		else
			speed = 5f;
	}

	/// <summary>
	/// Flips fastRotate; Update picks up the change on its next call.
	/// </summary>
	public virtual void FastRotate()
	{
		fastRotate = !fastRotate;
	}
}
