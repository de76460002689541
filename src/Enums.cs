public enum ItemType { Fists, Axe, Rifle, Bullets, Bow, Arrows, FishingPole, Fish }

public enum WeaponType { Melee, Gun, Bow, FishingRod, Grenade }

/// <summary>
/// Its number goes to the weapon animator's WeaponType.
/// </summary>
public enum WeaponShotType { Melee, Gun, Bow, FishingRod }

/// <summary>
/// Its number goes to the animators' Pose; a drawn bow or rod uses the next number, so the one
/// after Bow stays free.
/// </summary>
public enum AnimationType { Fists, Axe, Rifle, Bow, FishingPole = 5 }
