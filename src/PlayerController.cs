/*
 * Takes hits by lowering the linked PlayerData's current health.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public PlayerData playerData;

	public void GetHit (float damage) {
		playerData.healthCurrent -= damage;
	}
}
