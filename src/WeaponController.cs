/*
 * Holds one character's weapons and routes input to the equipped one: SetFire toggles isFire, so
 * Update calls Fire on the current weapon every frame, and releasing fire calls ReleaseBow.
 * ChangeWeaponTo by item type finds the matching weapon, syncs its ammo from the backpack, records
 * the choice in player data and equips it by index. It also owns the melee trigger collider and
 * the flare object that weapons share, and it forwards loot trigger contacts to GameController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class WeaponController : MonoBehaviour
{
	[Header("Gont")]
	public GameController gameController;
	public GameObject inventoryPanel;
	public GameObject playingPanel;
	public GameObject BoxPanel;
	public WeaponTrigger trigger;

	public Animator cameraAnimator;

	public bool isAttacking;

	public bool isBot;

	public Weapon[] weapons;

	public int defaultWeaponId;

	public Transform arm;

	public Transform armRotator;

	public int currentWeaponId;
	public ItemType currentWeaponType;

	public bool isFire;

	public GameObject fireFlare;

	public Collider meleeTrigger;

	/// <summary>
	/// Links each player weapon back to this controller and hides every weapon model until one is
	/// equipped; bots skip this.
	/// </summary>
	private void Awake()
	{
		if (!isBot) {
			for (int _i = 0; _i < weapons.Length; _i++) {
				weapons [_i].wp = this;

				if (weapons [_i].weaponObject != null) {
					weapons [_i].weaponObject.SetActive (false);
				}
			}
		}
	}

	private void Start()
	{
		if (!isBot)
		{
			// Weapons move and show this one scene-wide object, found by name, when a flare shot
			// hits; it starts hidden.
			fireFlare = GameObject.Find("GlobalFire");
			fireFlare.SetActive(false);
		}
	}
	
	void Update()
	{
		if (isFire)
		{
			Fire();
		}
	}

	public void SetFire(bool on)
	{
		isFire = on;

		if (!on) {

			weapons [currentWeaponId].ReleaseBow ();

		}

	}

	public void Fire()
	{
        weapons[currentWeaponId].Fire();

    }



	/// <summary>
	/// Aims the arm at a world point, then zeroes the roll so only pitch and yaw remain.
	/// </summary>
	public void ArtTo(Vector3 _v)
	{
		arm.LookAt(_v);
		float _rx = arm.rotation.eulerAngles.x;
		float _ry = arm.rotation.eulerAngles.y;
		arm.rotation = Quaternion.Euler(new Vector3(_rx, _ry, 0));

	}

	public void SwitchMeleeTrigger(bool on)
	{
		meleeTrigger.enabled = on;
	}

	/// <summary>
	/// Linear search for the first weapon with this item type; with no match, i equals the count
	/// and nothing changes. The ammo sync and the weapon stats panel apply only to guns and bows.
	/// </summary>
	public void ChangeWeaponTo(ItemType type)
	{
		int i = 0;
		for (i = 0; i < weapons.Count(); i++)
		{
			if (weapons[i].itemType == type)
				break;
		}
		if (i < weapons.Count())
		{
			var _itemStats = ItemsSetup.Instance.itemsDictionary[type];

			if (weapons[i].weaponType == WeaponType.Gun || weapons[i].weaponType == WeaponType.Bow)
			{
				SetBullet(_itemStats.bullettype, i);
				GameController.Instance.playerData.WeaponStats.enabled = true;
			}
			else
			{
				GameController.Instance.playerData.WeaponStats.enabled = false;
			}

			Settype(type);
			SetNumber(i);
			// The index overload does the actual swap and updates currentWeaponId.
			ChangeWeaponTo(i);
			currentWeaponType = type;
		}
	}

	public void UpdateBullet()
	{

		for (int i = 0; i < weapons.Count(); i++)
		{
			if (weapons[i].weaponType == WeaponType.Gun || weapons[i].weaponType == WeaponType.Bow)
			{
				var _itemStats = ItemsSetup.Instance.itemsDictionary[weapons[i].itemType];
				SetBullet(_itemStats.bullettype, i);
			}
		}
	}

	public int GetNumber(ItemType type)
	{
		int i = 0;
		for (i = 0; i < weapons.Count(); i++)
		{
			if (weapons[i].itemType == type)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// bulletsMag mirrors the backpack count of the bullet item, or 0 when it is absent; an empty
	/// magazine is then reloaded at once, which needs that count to be positive.
	/// </summary>
	public void SetBullet(ItemType type, int i)
	{

		if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type))
			weapons[i].bulletsMag = InventoryBackpack.Instance.itemsDictionary[type].count;
		else
			weapons[i].bulletsMag = 0;

		if (weapons[i].bulletsInMag == 0)
		{
			weapons[i].WeaponRechargeNow();

		}
	}

	public void SetNumber(int i)
	{
		GameController.Instance.playerData.numberofweapon = i;
	}

	public void Settype(ItemType type)
	{
		GameController.Instance.playerData.typeofitem = type;
	}

	/// <summary>
	/// Deactivates the current weapon before activating the new one; when id equals
	/// currentWeaponId, the weapon is switched off and straight back on.
	/// </summary>
	public void ChangeWeaponTo(int id)
	{


		weapons[currentWeaponId].SetActive(false);
		weapons[id].SetActive(true);

		// Stretches the melee box along z to the weapon's reach: attackDistance 3 gives depth 3
		// and centre z 1, so the box spans z −0.5 to 2.5.
		if (weapons [id].weaponType == WeaponType.Melee) {
			BoxCollider b = meleeTrigger as BoxCollider;

			Vector3 v = new Vector3 (b.size.x, b.size.y, weapons[id].attackDistance);
			b.size = v;
			v.Set (0f, 0f, (weapons[id].attackDistance - 1)/ 2);
			b.center = v;

		}
		currentWeaponId = id;
        if (!isBot)
            CloseInventory();
    }

	/// <summary>
	/// Returns from either open panel to play and unpauses; each panel is checked on its own, so
	/// both can close in one call.
	/// </summary>
	public void CloseInventory()
	{
		if (inventoryPanel.activeSelf)
		{
			playingPanel.SetActive(true);
			inventoryPanel.SetActive(false);
			gameController.SetPause(false);
		}

		if (BoxPanel.activeSelf)
		{
			playingPanel.SetActive(true);
			BoxPanel.SetActive(false);
			gameController.SetPause(false);
		}

	}

	public void ChangeWeaponToZERO()
	{
		for (int i = 0; i < weapons.Length; i++)
		{
			weapons[i].SetActive(false);


		}
	}

	public void OnTriggerEnter(Collider other)
	{
        if (other.tag == "Loot")
		{
			gameController.ProcessLoot(other, true);
		}


		// Touching a Tree mutes weapons[0]'s audio for 0.8 seconds, and returnFistSound restores
		// it.
		if (other.tag == "Tree")
		{

			weapons[0].GetComponent<AudioSource> ().volume = 0.0f;
            StartCoroutine (returnFistSound());
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if (other.tag == "Loot")
		{
			gameController.ProcessLoot(other, false);
		}

	}

	IEnumerator returnFistSound () {
        yield return new WaitForSeconds(0.8f);
		weapons[0].GetComponent<AudioSource> ().volume = 1.0f;
	}
}
