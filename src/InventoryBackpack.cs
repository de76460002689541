using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InventoryItem {
	public int count;
}

public class InventoryBackpack : MonoBehaviour {

	public Dictionary<ItemType, InventoryItem> itemsDictionary = new Dictionary<ItemType, InventoryItem> ();
	private static InventoryBackpack _instance;

	public static InventoryBackpack Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<InventoryBackpack> ();
			}
			return _instance;
		}
	}

	public void AddItem (ItemType type) {
		if (!itemsDictionary.ContainsKey (type))
			itemsDictionary [type] = new InventoryItem ();
		itemsDictionary [type].count++;
	}

	/// <summary>
	/// The last one takes its entry with it; an item the backpack lacks is left alone.
	/// </summary>
	public void RemoveItem (ItemType type) {
		if (itemsDictionary.ContainsKey (type) && --itemsDictionary [type].count == 0)
			itemsDictionary.Remove (type);
	}
}
