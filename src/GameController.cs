using UnityEngine;

/// <summary>
/// Holds the player's parts and moves items between the world, the backpack and the hands.
/// </summary>
public class GameController : MonoBehaviour {

	public PlayerController playerController;
	public WeaponController weaponController;
	public PlayerData playerData;
	private static GameController _instance;

	public static GameController Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GameController> ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// One more of the item in the backpack; guns and bows then see their new ammo.
	/// </summary>
	public void LootTheItem (ItemType type) {
		InventoryBackpack.Instance.AddItem (type);
		weaponController.UpdateBullet ();
	}

	public void Equip (ItemType type) {
		weaponController.ChangeWeaponTo (type);
	}

	public void ConsumeItem (ItemType type) {
		InventoryBackpack.Instance.RemoveItem (type);
	}

	public void SetPause (bool on) {
		Time.timeScale = on ? 0f : 1f;
	}

	/// <summary>
	/// Entering a loot object takes the item it names and removes it from the world; leaving
	/// changes nothing.
	/// </summary>
	public void ProcessLoot (Collider loot, bool on) {
		if (on) {
			LootTheItem (loot.GetComponent<CraftingObject> ().currentType);
			Destroy (loot.gameObject);
		}
	}
}
