using System;
using UnityEngine;

public enum SOUND_ID
{
	MENU_BUTTON
}

[Serializable]
public class GlobalAudio : MonoBehaviour
{
	public static GlobalAudio instance;

	// One clip for each SOUND_ID, in the same order.
	public AudioClip[] sounds;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Play(SOUND_ID id)
	{
		AudioSource source = (AudioSource)GetComponent(typeof(AudioSource));
		source.clip = sounds[(int)id];
		source.Play();
	}
}
