/*
 * A click hides the shop popup, then forwards the click to the PlayerPositionArrow by calling its
 * OnMouseDown directly.
 */
using System;
using UnityEngine;

[Serializable]
public class GoShopButton : MonoBehaviour
{
	public GameObject shopPlanePopup;

	public PlayerPositionArrow playerPositionArrow;

	public virtual void OnMouseDown()
	{
		shopPlanePopup.SetActive(false);
		playerPositionArrow.OnMouseDown();
	}
}
