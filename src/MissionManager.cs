/*
 * Holds the selected plane index and a static count of missions unlocked, which all instances
 * share.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionManager : MonoBehaviour
{
	[NonSerialized]
	public static int missionsUnlocked;

	public int planeIndex;

	public virtual void SetPlaneIndex(int index)
	{
		planeIndex = index;
	}
}
