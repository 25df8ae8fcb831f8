/*
 * A click plays the menu sound and deactivates the assigned popup, so it stays in the scene and
 * can be shown again.
 */
using System;
using UnityEngine;

[Serializable]
public class ClosePopup : MonoBehaviour
{
	public GameObject popup;

	public virtual void OnMouseDown()
	{
		GlobalAudio.instance.Play(SOUND_ID.MENU_BUTTON);
		popup.SetActive(false);
	}
}
