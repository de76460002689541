/*
 * Each frame casts a ray straight down from the object, up to 2000 units. When it hits a collider
 * named RiverDno, it marks the SwimmingController as in water and shows the collect-water button
 * once the cooldown has run out.
 */
using UnityEngine;

public class SearchWater : MonoBehaviour {

	public GameObject collectWaterButton;
	float waterCooldown;

	public void PickWater () {
		// Hides the collect button for about five seconds, counted down in Update.
		waterCooldown = 5f;
	}

	void Update () {
		Ray Raydown = new Ray (transform.position, Vector3.down);
		Debug.DrawRay (Raydown.origin, Raydown.direction);
		RaycastHit rHit;

		// With no hit in range, the button and water flags keep their last values and the cooldown
		// does not tick.
		if (Physics.Raycast (Raydown, out rHit, 2000f)) {

			collectWaterButton.SetActive (false);
			if (rHit.collider.gameObject.name == "RiverDno") {
				if (waterCooldown < 0) {
					collectWaterButton.SetActive (true);

				}
				this.gameObject.GetComponent <SwimmingController> ().inTaigaWater = true;
				this.gameObject.GetComponent <SwimmingController> ().inWater = true;
			} else {
				this.gameObject.GetComponent <SwimmingController> ().inTaigaWater = false;
				this.gameObject.GetComponent <SwimmingController> ().inWater = false;
			}

			if (waterCooldown >= 0f)
				waterCooldown -= Time.deltaTime;

		}


	}
}
