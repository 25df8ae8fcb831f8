/*
 * A click plays the menu sound and destroys the assigned popup object rather than deactivating it.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyPopup : MonoBehaviour
{
	public GameObject popup;

	public virtual void OnMouseDown()
	{
		GlobalAudio.instance.Play(SOUND_ID.MENU_BUTTON);
		Destroy(popup);
	}
}
