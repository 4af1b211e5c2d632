/// <summary>
/// How a weapon fires (WeaponData.type).
/// </summary>
public enum WeaponType
{
	Projectile,
	Melee,
	Automatic,
	Semi_Automatic,
	Aimed,
	Drop,
	Screen,
	Static,
	Burst,
	Combo
}
