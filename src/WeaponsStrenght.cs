/*
 * Tracks the durability of the equipped weapon and shows it on a screen item. Breaking lowers
 * durability on each hit; at zero it starts a one-second countdown that Update runs, after which
 * BreakWeapon resets that weapon's durability, equips fists and consumes the item. Every frame,
 * the display is refreshed from the current weapon's durability ratio.
 */
using UnityEngine;

public class WeaponsStrenght : MonoBehaviour
{
	public WeaponController WC;
	public float strenght = 10f;
	public float strenghtMax = 10f;
	public ScreenItem screenItem;
	private static WeaponsStrenght _instance;

	private bool isBreaking;
	private float breakTimer;
	private ItemType breakingItem;

	/// <summary>
	/// Found in the scene on first access and cached after that.
	/// </summary>
	public static WeaponsStrenght Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<WeaponsStrenght>();
				
			}
			return _instance;
		}
	}

	public void Start()
	{
		if(WC == null)
		WC = GetComponentInParent<WeaponController>();
	}

	public void Breaking(int damage)
	{

		// Fists never wear down; isBreaking stops further wear once breaking is under way.
		if (!isBreaking && GameController.Instance.weaponController.currentWeaponType != ItemType.Fists)
		{
			GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability -= damage;
			if (GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability <= 0)
			{
				isBreaking = true;
				breakTimer = 1;
				// The item is captured here, so the break still applies to it if the player
				// switches weapons during the countdown.
				breakingItem = GameController.Instance.weaponController.currentWeaponType;
			}
		}
	}

	public void UpdateScreenImage()
	{
		if (GameController.Instance.weaponController.currentWeaponType != ItemType.Fists
		    && GameController.Instance.weaponController.currentWeaponType != ItemType.Bow
		    && GameController.Instance.weaponController.currentWeaponType != ItemType.FishingPole
		    
		)
	{
			// Durability 5 of a maximum of 10 shows "50%" and a 0.5 fill; fists, bow and fishing
			// pole show no text and a full bar.
			screenItem.PercentText.text = (100 * (GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability /
			GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].DurabilityMax)).ToString() + "%";
			screenItem.FillArea.fillAmount = GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability /
			GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].DurabilityMax;
        }
	else
	{
			screenItem.PercentText.text = string.Empty;
			screenItem.FillArea.fillAmount = 1;
        }
    }

    private void BreakWeapon(ItemType it)
	{
		// Durability is restored before the item is consumed, so this weapon slot is at full
		// durability the next time it is equipped.
		GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.GetNumber(it)].Durability = GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.GetNumber(it)].DurabilityMax;
        GameController.Instance.Equip(ItemType.Fists);
        GameController.Instance.ConsumeItem(it);
        isBreaking = false;
    }

	public void Update()
	{
		UpdateScreenImage();

		if (isBreaking)
		{
			breakTimer -= Time.deltaTime;
			// The check is strictly below zero, so the break lands just over one second after
			// Breaking set the timer.
			if (breakTimer < 0)
			{

				BreakWeapon(breakingItem);
            }
		}
	}
}
