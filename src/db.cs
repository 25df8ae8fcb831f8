/*
 * Provides a BuyMission method that takes an index and does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class db : MonoBehaviour
{
	public virtual void BuyMission(int i)
	{
	}
}
