/*
 * Builds the whole scene in code: a game object holding the singletons, a HUD, the player with
 * five weapons, an armed bear, a tree, ground, a river and one loot box. Build wires each
 * component's fields directly, then runs one Engine.Frame so that every component gets Awake and
 * Start before the first loot arrives. The player's box meets the water and loot triggers only
 * when moved there, and these boxes are what the engine tests for trigger contacts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene, built in code as a Unity scene would hold it. The player starts at (0, 1, 0) facing
/// +z: the bear stands ahead at z 5, the river runs from z 10 to 20, the tree is at x -10 and the
/// loot behind at z -5.
/// </summary>
public static class World {

	public static GameController game;
	public static WeaponController player;
	public static WeaponController bear;
	public static TreeController tree;
	public static GameObject playingPanel;
	public static GameObject inventoryPanel;

	/// <summary>
	/// Sets the parent first and the local pose after it, so x, y and z are measured from the
	/// parent, or from the world when parent is null, and the object starts unrotated relative to
	/// its parent.
	/// </summary>
	static GameObject Make (string name, Transform parent, float x, float y, float z) {
		GameObject g = new GameObject (name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, y, z);
		g.transform.localRotation = Quaternion.identity;
		return g;
	}

	/// <summary>
	/// Takes the box's full size; a trigger box is what lets the engine raise enter and exit
	/// messages when it overlaps another box.
	/// </summary>
	static BoxCollider Box (GameObject g, float x, float y, float z, bool trigger) {
		BoxCollider b = g.AddComponent<BoxCollider> ();
		b.size = new Vector3 (x, y, z);
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>
	/// Makes the weapon a child of arm named after the item, with damage coefficient 1, durability
	/// 10 of 10, its own Animator and AudioSource and an empty model child; callers set the rest.
	/// </summary>
	static Weapon MakeWeapon (Transform arm, ItemType item, WeaponType type, WeaponShotType shot, AnimationType pose, int damage) {
		GameObject g = Make (item.ToString (), arm, 0, 0, 0);
		Weapon w = g.AddComponent<Weapon> ();
		w.itemType = item;
		w.weaponType = type;
		w.shotType = shot;
		w.animationType = pose;
		w.baseDamage = damage;
		w.DamageCoaf = 1;
		w.Durability = w.DurabilityMax = 10;
		w.weaponAnimator = g.AddComponent<Animator> ();
		g.AddComponent<AudioSource> ();
		w.hasSound = true;
		w.weaponObject = Make (item + "Model", g.transform, 0, 0, 0);
		return w;
	}

	public static void Build () {
		// GameController, InventoryBackpack and ItemsSetup share this object, and their Instance
		// properties find them through FindObjectOfType.
		GameObject gc = new GameObject ("GameController");
		game = gc.AddComponent<GameController> ();
		gc.AddComponent<InventoryBackpack> ();
		ItemsSetup setup = gc.AddComponent<ItemsSetup> ();
		// Only Rifle and Bow name an ammo item; the other entries leave bullettype at its default,
		// Fists.
		setup.items = new[] {
			new ItemStats { type = ItemType.Fists }, new ItemStats { type = ItemType.Axe },
			new ItemStats { type = ItemType.Rifle, bullettype = ItemType.Bullets },
			new ItemStats { type = ItemType.Bow, bullettype = ItemType.Arrows }, new ItemStats { type = ItemType.FishingPole }
		};

		GameObject hud = new GameObject ("HUD");
		playingPanel = Make ("PlayingPanel", hud.transform, 0, 0, 0);
		inventoryPanel = Make ("InventoryPanel", hud.transform, 0, 0, 0);
		// Both panels start hidden; the inventory command shows the inventory panel and hides the
		// playing panel.
		inventoryPanel.SetActive (false);
		GameObject boxPanel = Make ("BoxPanel", hud.transform, 0, 0, 0);
		boxPanel.SetActive (false);
		// Children of the playing panel, so they leave the active hierarchy whenever that panel is
		// hidden.
		GameObject waterButton = Make ("CollectWaterButton", playingPanel.transform, 0, 0, 0);
		GameObject durability = Make ("Durability", playingPanel.transform, 0, 0, 0);
		ScreenItem screenItem = durability.AddComponent<ScreenItem> ();
		screenItem.PercentText = durability.AddComponent<Text> ();
		screenItem.FillArea = durability.AddComponent<Image> ();
		new GameObject ("GlobalFire");

		// The player stands at (0, 1, 0) with a solid 1 by 2 by 1 box and a Rigidbody, so its box
		// spans y 0 to 2 and trigger contacts reach the scripts on this object.
		GameObject fps = Make ("FPSController", null, 0, 1, 0);
		fps.tag = "Player";
		fps.AddComponent<Rigidbody> ();
		Box (fps, 1, 2, 1, false);
		PlayerData data = fps.AddComponent<PlayerData> ();
		data.energyCurrent = data.healthCurrent = 100;
		data.WeaponStats = Make ("WeaponStats", playingPanel.transform, 0, 0, 0).AddComponent<Image> ();
		// PlayerController and GameController share this one PlayerData, so damage to the player
		// shows in the health that Status prints.
		fps.AddComponent<PlayerController> ().playerData = game.playerData = data;
		fps.AddComponent<SwimmingController> ();
		fps.AddComponent<SearchWater> ().collectWaterButton = waterButton;
		player = game.weaponController = fps.AddComponent<WeaponController> ();
		game.playerController = fps.GetComponent<PlayerController> ();
		player.gameController = game;
		player.playingPanel = playingPanel;
		player.inventoryPanel = inventoryPanel;
		player.BoxPanel = boxPanel;
		player.cameraAnimator = Make ("Camera", fps.transform, 0, 0.5f, 0).AddComponent<Animator> ();
		player.arm = Make ("Arm", fps.transform, 0, 0, 0).transform;
		// The melee box is a trigger but starts disabled, so it meets nothing until it is enabled.
		GameObject melee = Make ("MeleeTrigger", fps.transform, 0, 0, 0);
		player.meleeTrigger = Box (melee, 1, 1, 1, true);
		player.meleeTrigger.enabled = false;
		player.trigger = melee.AddComponent<WeaponTrigger> ();
		WeaponsStrenght strenght = hud.AddComponent<WeaponsStrenght> ();
		strenght.WC = player;
		strenght.screenItem = screenItem;

		// One Animator on the arm; every weapon gets it as its animator below.
		Animator armAnimator = player.arm.gameObject.AddComponent<Animator> ();
		Weapon fists = MakeWeapon (player.arm, ItemType.Fists, WeaponType.Melee, WeaponShotType.Melee, AnimationType.Fists, 5);
		Weapon axe = MakeWeapon (player.arm, ItemType.Axe, WeaponType.Melee, WeaponShotType.Melee, AnimationType.Axe, 10);
		foreach (Weapon w in new[] { fists, axe }) {
			w.weight = 10;
			w.attackDistance = 2.5f;
			w.swingTime = w.shootDelay = 0.5f;
			w.ResourcesCoafW = 2;
			w.ResourcesCoafS = 1;
		}
		// The axe gets durability 2 in place of the 10 that MakeWeapon gives.
		axe.Durability = axe.DurabilityMax = 2;
		Weapon rifle = MakeWeapon (player.arm, ItemType.Rifle, WeaponType.Gun, WeaponShotType.Gun, AnimationType.Rifle, 30);
		rifle.bulletsMagSize = 3;
		rifle.shootDelay = 0.2f;
		rifle.rechargeDelay = 1;
		rifle.isFlare = true;
		Weapon bow = MakeWeapon (player.arm, ItemType.Bow, WeaponType.Bow, WeaponShotType.Bow, AnimationType.Bow, 20);
		bow.bulletsMagSize = 1;
		bow.shootDelay = bow.rechargeDelay = 0.5f;
		bow.arrowPlace = Make ("ArrowPlace", bow.transform, 0, 0, 0.5f).transform;
		// The arrow template lies at y -100, far from every box, and is reached by Resources.Load
		// with this path.
		GameObject arrow = Make ("Arrow", null, 0, -100, 0);
		arrow.AddComponent<Arrow> ();
		arrow.AddComponent<Rigidbody> ();
		Resources.assets ["Prefabs/ArrowPrefab"] = arrow;
		Weapon rod = MakeWeapon (player.arm, ItemType.FishingPole, WeaponType.FishingRod, WeaponShotType.FishingRod, AnimationType.FishingPole, 1);
		rod.fishTime = 1;
		rod.fishing = rod.gameObject.AddComponent<Fishing> ();
		rod.fishing.tipCollider = Box (Make ("Tip", rod.transform, 0, 0, 1), 0.1f, 0.1f, 0.1f, false);
		rod.fishing.tipCollider.enabled = false;
		// Index order is Fists 0, Axe 1, Rifle 2, Bow 3, FishingPole 4, which differs from the
		// ItemType numbers from Bow on.
		player.weapons = new[] { fists, axe, rifle, bow, rod };
		foreach (Weapon w in player.weapons)
			w.animator = armAnimator;

		// The bear stands at (0, 1, 5), and its 180 degree turn makes it face -z, toward the
		// player.
		GameObject bearObject = Make ("Bear", null, 0, 1, 5);
		bearObject.tag = "Animal";
		bearObject.transform.rotation = Quaternion.Euler (new Vector3 (0, 180, 0));
		Box (bearObject, 1, 2, 1, false);
		bearObject.AddComponent<BotController> ().health = 100;
		bearObject.AddComponent<AudioSource> ();
		BearSounds sounds = bearObject.AddComponent<BearSounds> ();
		sounds.hello = new AudioClip { name = "hello" };
		sounds.heyYou = new AudioClip { name = "heyYou" };
		bear = bearObject.AddComponent<WeaponController> ();
		bear.isBot = true;
		// The bear's gun does 10 damage, starts with one shot in the magazine, never runs out and
		// waits 1 second between shots.
		Weapon gun = MakeWeapon (bearObject.transform, ItemType.Rifle, WeaponType.Gun, WeaponShotType.Gun, AnimationType.Rifle, 10);
		gun.isBot = true;
		gun.infinityBullets = true;
		gun.bulletsInMag = 1;
		gun.shootDelay = 1;
		bear.weapons = new[] { gun };

		GameObject treeObject = Make ("Tree", null, -10, 1, 1.5f);
		treeObject.tag = "Tree";
		Box (treeObject, 1, 2, 1, false);
		tree = treeObject.AddComponent<TreeController> ();
		tree.health = 100;
		tree.ArmorClassW = 1;

		// The ground's top is at y 0 and it spans z -50 to 10; the river bottom's top is at y -2
		// and it spans z 10 to 20.
		Box (Make ("Ground", null, 0, -0.5f, -20), 100, 1, 60, false);
		Box (Make ("RiverDno", null, 0, -2.5f, 15), 100, 1, 10, false);
		// The water trigger spans y -2 to 1.5 and z 10 to 20, so goto 0 1 15 puts the player box
		// (y 0 to 2) inside it.
		GameObject water = Make ("Water", null, 0, -0.25f, 15);
		water.layer = LayerMask.NameToLayer ("Water");
		Box (water, 100, 3.5f, 10, true);
		water.AddComponent<SlowInWater> ();

		// A trigger box carrying Bullets; goto 0 1 -5 makes the player box overlap it.
		GameObject loot = Make ("Loot", null, 0, 1, -5);
		loot.tag = "Loot";
		Box (loot, 1, 1, 1, true);
		loot.AddComponent<CraftingObject> ().currentType = ItemType.Bullets;

		// This frame runs Awake and Start on every component, so ItemsSetup has filled its
		// dictionary before the first loot.
		Engine.Frame (0.05f);
		// Nine loots leave the backpack with Axe, Rifle, Bow and FishingPole at 1 each, Bullets at
		// 2 and Arrows at 3.
		foreach (ItemType item in new[] { ItemType.Axe, ItemType.Rifle, ItemType.Bullets, ItemType.Bullets, ItemType.Bow, ItemType.Arrows, ItemType.Arrows, ItemType.Arrows, ItemType.FishingPole })
			game.LootTheItem (item);
	}
}
