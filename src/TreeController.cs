/*
 * Keeps a tree's stats; ChangeHealth adds amount, so a negative amount lowers health.
 */
using UnityEngine;

public class TreeController : MonoBehaviour {

	public bool isWater;
	public float ArmorClassW;
	public float ArmorClassS;
	public float health;

	public void ChangeHealth (float amount) {
		health += amount;
	}
}
