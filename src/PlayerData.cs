using UnityEngine;

public class PlayerData : MonoBehaviour {

	public float energyCurrent;
	public float healthCurrent;
	// The ammo stats on screen, shown only for guns and bows.
	public Behaviour WeaponStats;
	public int numberofweapon;
	public ItemType typeofitem;

	public void ChangeEnergy (float amount) {
		energyCurrent += amount;
	}
}
