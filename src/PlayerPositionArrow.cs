using System;
using UnityEngine;

[Serializable]
public class PlayerPositionArrow : MonoBehaviour
{
	public GameObject targetView;

	public virtual void OnMouseDown()
	{
		// Opens the view this arrow leads to.
		targetView.SetActive(true);
	}
}
