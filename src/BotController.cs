/*
 * Keeps a bot's health, lowered by each hit, and plays clips through its AudioSource.
 */
using UnityEngine;

public class BotController : MonoBehaviour {

	public float health;

	public void GetHit (float damage) {
		health -= damage;
	}

	public void PlaySound (AudioClip clip) {
		AudioSource sound = GetComponent<AudioSource> ();
		sound.clip = clip;
		sound.Play ();
	}
}
