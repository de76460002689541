/*
 * Lists item stats and, in Awake, indexes them by type, where a later entry of the same type
 * replaces an earlier one; Instance finds the component through FindObjectOfType.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemStats {
	public ItemType type;
	// The item that a weapon of this type takes as ammo.
	public ItemType bullettype;
}

public class ItemsSetup : MonoBehaviour {

	public ItemStats[] items;
	public Dictionary<ItemType, ItemStats> itemsDictionary = new Dictionary<ItemType, ItemStats> ();
	private static ItemsSetup _instance;

	public static ItemsSetup Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<ItemsSetup> ();
			}
			return _instance;
		}
	}

	void Awake () {
		foreach (ItemStats item in items)
			itemsDictionary [item.type] = item;
	}
}
