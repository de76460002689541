/*
 * Drives the game's weapons, fishing, water, loot and bear through text commands and checks the
 * state they leave behind. The constructor clears the engine and rebuilds the world, so each test
 * starts from the same scene. Run hands each command to Program.Run and stops the test at the
 * first one it rejects. Small helpers read backpack counts, a weapon by item type, the player data
 * and the bear's health. Anything timed is advanced with "wait" commands.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the example's scene afresh and drives a job through it with the example's
/// commands (the engine is static, and xunit runs the tests of one class one at a time).
/// </summary>
public class JobTests {

	/// <summary>
	/// Unload comes first because the engine is static: without it the previous test's objects
	/// would remain beside the newly built scene.
	/// </summary>
	public JobTests () {
		Engine.Unload ();
		World.Build ();
	}

	/// <summary>
	/// The command is the assertion message, so a failure names the command that Program.Run
	/// rejected.
	/// </summary>
	static void Run (params string[] commands) {
		foreach (string command in commands)
			Assert.True (Program.Run (command), command);
	}

	/// <summary>
	/// An item missing from the dictionary reads as 0 rather than throwing, which lets tests check
	/// that an item is used up.
	/// </summary>
	static int Count (ItemType item) => InventoryBackpack.Instance.itemsDictionary.TryGetValue (item, out InventoryItem i) ? i.count : 0;

	/// <summary>
	/// Only for items a weapon has: GetNumber gives -1 for Fish, which is no valid index.
	/// </summary>
	static Weapon Weapon (ItemType item) => World.player.weapons [World.player.GetNumber (item)];

	static PlayerData Data => World.game.playerData;

	static float BearHealth => World.bear.GetComponent<BotController> ().health;

	[Fact]
	public void EquipShowsTheWeaponTakesItsSparesAndClosesTheInventory () {
		Run ("equip Fists", "inventory");
		// The bullet is added while the inventory is open, and the rifle's bulletsMag of 3 checked
		// below includes it.
		InventoryBackpack.Instance.AddItem (ItemType.Bullets);
		Run ("equip Rifle");
		Weapon rifle = Weapon (ItemType.Rifle);
		Assert.True (rifle.isActive && rifle.weaponObject.activeSelf);
		Assert.False (Weapon (ItemType.Fists).isActive || Weapon (ItemType.Fists).weaponObject.activeSelf);
		// The player data keeps the equipped item and its weapon index, 2 for the rifle.
		Assert.Equal ((ItemType.Rifle, 2), (Data.typeofitem, Data.numberofweapon));
		Assert.Equal ((float)AnimationType.Rifle, World.player.cameraAnimator.GetFloat ("Pose"));
		Assert.True (Data.WeaponStats.enabled);
		Assert.Equal (3, rifle.bulletsMag);
		Assert.True (World.playingPanel.activeSelf && !World.inventoryPanel.activeSelf && Time.timeScale == 1);
	}

	[Fact]
	public void EquipAxeSizesTheMeleeBoxAndAnItemNoWeaponHasChangesNothing () {
		Run ("equip Rifle", "equip Axe");
		Assert.False (Data.WeaponStats.enabled);
		BoxCollider box = (BoxCollider)World.player.meleeTrigger;
		// The axe stretches the melee box to 2.5 deep, centred 0.75 ahead.
		Assert.Equal ((2.5f, 0.75f), (box.size.z, box.center.z));
		// Fish has no weapon, so equipping it leaves the axe current.
		Run ("equip Fish");
		Assert.Equal ((ItemType.Axe, 1), (World.player.currentWeaponType, World.player.currentWeaponId));
		Assert.Equal (-1, World.player.GetNumber (ItemType.Fish));
		World.player.ChangeWeaponToZERO ();
		Assert.All (World.player.weapons, w => Assert.False (w.isActive));
	}

	[Fact]
	public void RifleHitsTheBearAndReloadsFromTheBackpackUntilNoSparesAreLeft () {
		Run ("equip Rifle", "fire", "release");
		Weapon rifle = Weapon (ItemType.Rifle);
		// One shot takes the bear from 100 into the range 70 to 76.
		Assert.InRange (BearHealth, 70, 76);
		Assert.Equal (2, rifle.bulletsInMag);
		// Holding fire for 0.5 s spends both remaining rounds, while the backpack keeps its 2
		// bullets until the reload.
		Run ("fire", "wait 0.5", "release");
		Assert.Equal ((0, 2), (rifle.bulletsInMag, Count (ItemType.Bullets)));
		// The reload refills the magazine to 3 from one backpack bullet, and bulletsMag follows
		// the spares down to 1.
		Run ("wait 1.2");
		Assert.Equal ((3, 1, 1), (rifle.bulletsInMag, rifle.bulletsMag, Count (ItemType.Bullets)));
		// Five seconds of fire spend the magazine and the last spare. The bear's health then
		// holding for 2 s shows no further shots.
		Run ("fire", "wait 5");
		Assert.Equal ((0, 0), (rifle.bulletsInMag, Count (ItemType.Bullets)));
		float health = BearHealth;
		Run ("wait 2");
		Assert.Equal (health, BearHealth);
	}

	[Fact]
	public void RifleLightsTheFlareWhereItMissesTheBear () {
		Run ("equip Rifle", "face 30", "fire");
		Assert.True (World.player.fireFlare.activeSelf);
		Assert.Equal (100, BearHealth);
	}

	[Fact]
	public void MeleeSwingsHitTheTreeByArmourClassAndCostEnergy () {
		// At ArmorClassS 0.5, one axe swing leaves the tree at 75, costs 10 energy and wears the
		// axe to 1.
		World.tree.ArmorClassS = 0.5f;
		Run ("equip Axe", "goto -10 1 0", "fire", "release");
		Assert.Equal ((75, 90, 1), (World.tree.health, Data.energyCurrent, Weapon (ItemType.Axe).Durability));
		Assert.False (World.player.meleeTrigger.enabled);
		// At 10 energy a fist swing does nothing and costs nothing.
		Data.energyCurrent = 10;
		Run ("equip Fists", "fire", "release");
		Assert.Equal ((75, 10), (World.tree.health, Data.energyCurrent));
		Data.energyCurrent = 100;
		// Against an isWater target the swing still costs 10 energy but deals no damage.
		World.tree.isWater = true;
		Run ("fire", "release");
		Assert.Equal ((75, 90), (World.tree.health, Data.energyCurrent));
		AudioSource fistSound = Weapon (ItemType.Fists).GetComponent<AudioSource> ();
		// The fist sound stays muted until 0.8 s have passed.
		Assert.Equal (0, fistSound.volume);
		Run ("wait 0.8");
		Assert.Equal (1, fistSound.volume);
	}

	[Fact]
	public void MeleeTriggerStaysOnForTheSwingAndHitsTheBear () {
		Run ("equip Axe", "goto 5 1 0", "fire", "release");
		Assert.True (World.player.meleeTrigger.enabled);
		Run ("wait 0.5", "goto 0 1 4", "fire", "release");
		Assert.InRange (BearHealth, 90, 95);
		float health = BearHealth;
		// With the bear's own box off, a hit on a child box still hurts the bear.
		World.bear.GetComponent<BoxCollider> ().enabled = false;
		GameObject paw = new GameObject ("Paw");
		paw.transform.parent = World.bear.transform;
		paw.transform.localPosition = Vector3.zero;
		paw.AddComponent<BoxCollider> ().size = new Vector3 (1, 2, 1);
		Run ("wait 0.5", "fire", "release");
		Assert.InRange (health - BearHealth, 5, 10);
	}

	[Fact]
	public void AWornOutAxeGivesWayToFistsASecondLater () {
		UnityEngine.UI.Text percent = WeaponsStrenght.Instance.screenItem.PercentText;
		UnityEngine.UI.Image bar = WeaponsStrenght.Instance.screenItem.FillArea;
		Run ("equip Axe", "goto -10 1 0", "fire", "release");
		// One swing shows half durability as both text and fill.
		Assert.Equal (("50%", 0.5f), (percent.text, bar.fillAmount));
		Run ("wait 0.5", "fire", "release");
		Assert.Equal (ItemType.Axe, World.player.currentWeaponType);
		// A second after the axe wears out, fists replace it. The axe leaves the backpack and its
		// Durability is back at 2.
		Run ("wait 1");
		Assert.Equal ((ItemType.Fists, 0, 2), (World.player.currentWeaponType, Count (ItemType.Axe), Weapon (ItemType.Axe).Durability));
		Assert.Equal (("", 1f), (percent.text, bar.fillAmount));
		World.game.LootTheItem (ItemType.Axe);
		// Switching to the rifle during that second still removes the worn axe and keeps the
		// rifle.
		Run ("equip Axe", "fire", "release", "wait 0.5", "fire", "release", "equip Rifle", "wait 1");
		Assert.Equal ((0, 1, 2), (Count (ItemType.Axe), Count (ItemType.Rifle), Weapon (ItemType.Axe).Durability));
	}

	[Fact]
	public void DrawnBowShootsAnArrowAndReloadsFromTheBackpack () {
		Run ("equip Bow", "fire", "release");
		Weapon bow = Weapon (ItemType.Bow);
		// A drawn bow holds the arrow at arrowPlace until release.
		Assert.Equal (bow.arrowPlace, bow.arrow.transform.parent);
		Assert.Equal (1, bow.bulletsInMag);
		Run ("fire", "wait 1", "release");
		Assert.Null (bow.arrow.transform.parent);
		Assert.Equal (0, bow.bulletsInMag);
		Run ("wait 1");
		// The released arrow flies past z 15, and the bow reloads one arrow from the backpack,
		// leaving 2.
		Assert.True (bow.arrow.transform.position.z > 15);
		Assert.Equal ((1, 2), (bow.bulletsInMag, Count (ItemType.Arrows)));
	}

	[Fact]
	public void FishingCatchesAtTheRiverAndReelsInOnMovingOrOverLand () {
		Weapon rod = Weapon (ItemType.FishingPole);
		// With fishingChance 0, a cast at the river lands a fish within 2.5 s.
		rod.fishingChance = 0;
		Run ("equip FishingPole", "goto 5 1 8", "fire", "release", "wait 2.5");
		Assert.Equal (1, Count (ItemType.Fish));
		Run ("fire", "release", "wait 1.5");
		Assert.True (rod.bowIsPulled && rod.fishing.tipCollider.enabled);
		// Stepping half a unit while the line is out reels it in.
		Run ("goto 5 1 7.5", "wait 1");
		Assert.False (rod.bowIsPulled || rod.fishing.tipCollider.enabled);
		// Cast over land after turning round, the line reels in with no catch.
		Run ("face 180", "fire", "release", "wait 1.2");
		Assert.False (rod.bowIsPulled);
		Assert.Equal (1, Count (ItemType.Fish));
	}

	[Fact]
	public void TheBearsGunHitsThePlayer () {
		Run ("bear fire", "bear release");
		Assert.InRange (Data.healthCurrent, 90, 92);
		float health = Data.healthCurrent;
		Run ("wait 1");
		// An empty bear magazine deals the player no damage.
		World.bear.weapons [0].bulletsInMag = 0;
		Run ("bear fire", "bear release");
		Assert.Equal (health, Data.healthCurrent);
	}

	[Fact]
	public void TheBearGreetsOnceThenRepeatsWithin4To9Seconds () {
		AudioSource voice = World.bear.GetComponent<AudioSource> ();
		float start = Time.time;
		Run ("hello");
		Assert.Equal ("hello", voice.clip.name);
		voice.clip = null;
		Run ("hello");
		// Polls in 0.05 s steps for up to 10 s. The 9.1 s bound allows for one step of overshoot.
		for (int i = 0; i < 200 && voice.clip == null; i++)
			Run ("wait 0.05");
		Assert.Equal ("heyYou", voice.clip.name);
		Assert.InRange (Time.time - start, 4, 9.1f);
	}

	[Fact]
	public void WaterUnderThePlayerShowsTheButtonAfterItsCooldown () {
		GameObject button = World.player.GetComponent<SearchWater> ().collectWaterButton;
		SwimmingController swimming = World.player.GetComponent<SwimmingController> ();
		Run ("goto 0 1 15");
		Assert.True (button.activeSelf && swimming.inWater && swimming.inTaigaWater);
		// The collect button stays hidden for at least 4.8 s and is back by 5.1 s.
		Run ("water", "wait 4.8");
		Assert.False (button.activeSelf);
		Run ("wait 0.3");
		Assert.True (button.activeSelf);
		Run ("goto 0 1 0");
		Assert.False (button.activeSelf || swimming.inWater || swimming.inTaigaWater);
	}

	[Fact]
	public void TheWaterTriggerLogsWhoComesAndGoes () {
		StringWriter log = new StringWriter ();
		// Console output stays redirected after this test. Stripping \r lets the check pass with
		// either line ending.
		Console.SetOut (log);
		Run ("goto 0 1 15");
		Assert.Contains ("FPSController (PlayerController)\nin FPSController", log.ToString ().Replace ("\r", ""));
		Run ("goto 0 1 0");
		Assert.Contains ("out FPSController", log.ToString ());
	}

	[Fact]
	public void WalkingIntoLootFillsTheBackpackAndTheRiflesSpares () {
		Run ("equip Rifle", "goto 0 1 -5");
		Assert.Equal ((3, 3), (Count (ItemType.Bullets), Weapon (ItemType.Rifle).bulletsMag));
		// Looting destroys the loot object.
		Assert.Null (GameObject.Find ("Loot"));
	}

	[Fact]
	public void ArtToPointsTheArmWithNoRoll () {
		Run ("aim 3 4 0");
		Transform arm = World.player.arm;
		// A forward of 0.7071 on both x and y is a 45-degree aim. The rotated x axis having no y
		// part shows the arm has no roll.
		Assert.Equal (0.7071f, arm.forward.x, 3);
		Assert.Equal (0.7071f, arm.forward.y, 3);
		Assert.Equal (0, (arm.rotation * new Vector3 (1, 0, 0)).y, 3);
	}
}
