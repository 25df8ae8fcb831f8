/*
 * A click plays the menu sound, then passes the item string to ShopManager.Buy as the store item
 * ID.
 */
using System;
using UnityEngine;

[Serializable]
public class BuyItem : MonoBehaviour
{
	public string item;
	public virtual void OnMouseDown()
	{
		GlobalAudio.instance.Play(SOUND_ID.MENU_BUTTON);
		ShopManager.Instance().Buy(item);
	}
}
