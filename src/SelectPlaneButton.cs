/*
 * A plane selection button that hides itself at start if UnlockPlanes reports its planeId as
 * locked, and on click passes planeId to MissionManager.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectPlaneButton : MonoBehaviour
{
	public int planeId;

	public virtual void Start()
	{
		// Uses the first UnlockPlanes found in the scene; this script checks the lock only once,
		// at start.
		UnlockPlanes unlockPlanes = (UnlockPlanes)UnityEngine.Object.FindObjectOfType(typeof(UnlockPlanes));
		if (unlockPlanes.IsPlaneLocked(planeId))
			gameObject.SetActive(false);
	}

	public virtual void OnMouseDown()
	{
		MissionManager missionManager = (MissionManager)UnityEngine.Object.FindObjectOfType(typeof(MissionManager));
		missionManager.SetPlaneIndex(planeId);
	}
}
