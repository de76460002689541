/*
 * Once SayHello has been called the first time, plays the hello clip through this object's
 * BotController, then plays the heyYou clip again and again, each gap drawn at random from 4 to 9
 * seconds.
 */
using UnityEngine;

public class BearSounds : MonoBehaviour {

	public AudioClip hello;
	public AudioClip heyYou;
	float heyYouTimer;
	bool meet;
	// Use this for initialization
	void Start () {
		heyYouTimer = 0;
	}
	
	public void SayHello () {
		if (!meet) {
			this.gameObject.GetComponent <BotController> ().PlaySound (hello);
			heyYouTimer = 4 + UnityEngine.Random.Range (0f, 5f);
			meet = true;
		}
	}

	// Update is called once per frame
	void Update () {

		if (meet) {
			heyYouTimer -= Time.deltaTime;
			if (heyYouTimer < 0) {
				heyYouTimer = 4 + UnityEngine.Random.Range (0f, 5f);
				this.gameObject.GetComponent <BotController> ().PlaySound (heyYou);
			}
		}
	}
}
