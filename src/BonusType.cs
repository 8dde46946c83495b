/*
 * What a bonus gives when the player takes it. Sent boxed with the BonusTaken event and read back
 * through int, so the underlying type stays int.
 */
public enum BonusType
{
	NO_BONUS,
	health,
	invicible,
	speed,
	ammo,
	money,
	c4,
	senturygun,
	dynamite,
	grenade,
	mine,
	minigun
}
