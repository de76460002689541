/*
 * Drives the game from a console. Main builds the scene once with World.Build, then reads lines
 * until input ends or a line reads quit. Run turns each line into a call on the player, the bear,
 * the panels or the game, then advances Engine.Frame in steps of FrameTime. Main prints Status
 * only for lines that Run accepted. Status reads the same World objects and singletons that the
 * commands changed, so it shows their state after the frames just run.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then turns each typed command into the input or UI event that
/// Unity would give, runs the frames and prints one status line.
/// </summary>
public static class Program {

	public const float FrameTime = 0.05f;

	public static void Main () {
		World.Build ();
		Console.WriteLine ("commands: equip ITEM, fire, release, wait SECONDS, goto X Y Z, face DEGREES, aim X Y Z, inventory, water, hello, bear fire, bear release, quit");
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			if (Run (line))
				Console.WriteLine (Status ());
		}
	}

	/// <summary>
	/// Carries out one command and runs its frames: one, or as many as wait asks for. A wrong
	/// command is said and skipped.
	/// </summary>
	public static bool Run (string line) {
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		Func<int, float> number = i => float.Parse (w [i], CultureInfo.InvariantCulture);
		float seconds = FrameTime;
		try {
			// The key is the first word, or the first two when the first is bear: bear fire gives
			// bear fire, while bear alone stays bear and falls to default.
			switch (string.Join (" ", w.Take (w.Length > 1 && w [0] == "bear" ? 2 : 1))) {
			case "equip":
				// TryParse also takes a number, so equip 2 picks Rifle; IsDefined then turns away
				// a number such as 42 that names no item.
				if (!Enum.TryParse (w [1], out ItemType item) || !Enum.IsDefined (item))
					throw new FormatException ();
				World.player.ChangeWeaponTo (item);
				break;
			case "fire":
			case "release":
				World.player.SetFire (w [0] == "fire");
				break;
			case "wait":
				seconds = number (1);
				break;
			case "goto":
				World.player.transform.position = new Vector3 (number (1), number (2), number (3));
				break;
			case "face":
				World.player.transform.rotation = Quaternion.Euler (new Vector3 (0, number (1), 0));
				break;
			case "aim":
				World.player.ArtTo (new Vector3 (number (1), number (2), number (3)));
				break;
			case "inventory":
				World.inventoryPanel.SetActive (true);
				World.playingPanel.SetActive (false);
				World.game.SetPause (true);
				break;
			case "water":
				World.player.GetComponent<SearchWater> ().PickWater ();
				break;
			case "hello":
				World.bear.GetComponent<BearSounds> ().SayHello ();
				break;
			case "bear fire":
				World.bear.ChangeWeaponTo (0);
				World.bear.SetFire (true);
				break;
			case "bear release":
				World.bear.SetFire (false);
				break;
			default:
				throw new FormatException ();
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			// A missing word gives IndexOutOfRangeException and a bad number gives
			// FormatException; both end here before any frame runs, while other exceptions still
			// reach Main.
			Console.WriteLine ("unknown command: " + line);
			return false;
		}
		// Half a frame of slack keeps float sums from adding or losing a frame: wait 1 runs 20
		// frames, the default 0.05 runs one, and any wait of half a frame or less, such as 0.02 or
		// a negative one, runs none.
		for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
			Engine.Frame (FrameTime);
		return true;
	}

	public static string Status () {
		Weapon weapon = World.player.weapons [World.player.currentWeaponId];
		PlayerData data = World.game.playerData;
		return string.Format (CultureInfo.InvariantCulture,
			"{0}{1} mag {2} spares {3} | energy {4} health {5} | durability {6} | bear {7} tree {8} | backpack {9} | water button {10} inWater {11} | paused {12}",
			weapon.itemType, weapon.isActive ? "" : " (not in hand)", weapon.bulletsInMag, weapon.bulletsMag, data.energyCurrent, data.healthCurrent,
			WeaponsStrenght.Instance.screenItem.PercentText.text, World.bear.GetComponent<BotController> ().health, World.tree.health,
			string.Join (" ", InventoryBackpack.Instance.itemsDictionary.Select (p => p.Key + ":" + p.Value.count)),
			World.player.GetComponent<SearchWater> ().collectWaterButton.activeSelf ? "on" : "off",
			World.player.GetComponent<SwimmingController> ().inWater, Time.timeScale == 0);
	}
}
