/*
 * A click on this object activates targetView; nothing here deactivates it.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPositionArrow : MonoBehaviour
{
	public GameObject targetView;

	public virtual void OnMouseDown()
	{
		targetView.SetActive(true);
	}
}
