/*
 * Handles the first contact of the melee collider during a swing. A bot takes random damage from
 * half to full weapon damage, and a tree loses health worked out from the weapon's resource
 * coefficients. Either way, the current weapon wears by one and the trigger is switched off, so
 * each swing hits once.
 */
using UnityEngine;

public class WeaponTrigger : MonoBehaviour
{
	private WeaponController weaponController;

	public TreeController currentTree;

	private void Start()
	{
		weaponController = GameController.Instance.weaponController;
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.GetComponentInParent<BotController>())
		{
			WeaponsStrenght.Instance.Breaking(1);
			weaponController.meleeTrigger.enabled = false;
			BotController _tb = other.GetComponentInParent<BotController>();
			if (_tb != null)
			{
				float damage = UnityEngine.Random.Range(weaponController.weapons[weaponController.currentWeaponId].damage / 2, 
				weaponController.weapons[weaponController.currentWeaponId].damage);
				_tb.GetHit(damage);
			}
			weaponController.meleeTrigger.enabled = false;

			weaponController.weapons[weaponController.currentWeaponId].swingDone = true;
		} else
		if(other.GetComponentInParent<TreeController>())
		{
			currentTree = other.GetComponentInParent<TreeController>();
			WeaponsStrenght.Instance.Breaking(1);
			// Trees flagged isWater take no damage but still wear the weapon and end the swing.
			if (!currentTree.isWater)
			{

				float dw = weaponController.weapons[weaponController.currentWeaponId].baseDamage * weaponController.weapons[weaponController.currentWeaponId].ResourcesCoafW;
				float ds = weaponController.weapons[weaponController.currentWeaponId].baseDamage * weaponController.weapons[weaponController.currentWeaponId].ResourcesCoafS;
				// Each part is weighted by the tree's ArmorClass values: baseDamage 10,
				// ResourcesCoafW 1, ResourcesCoafS 0.5, ArmorClassW 1 and ArmorClassS 0 give 10.
				float dtotal = currentTree.ArmorClassW * dw + currentTree.ArmorClassS * ds;
				currentTree.ChangeHealth(-dtotal);
			}
			weaponController.meleeTrigger.enabled = false;
			weaponController.weapons[weaponController.currentWeaponId].swingDone = true;

		}
	}
}
