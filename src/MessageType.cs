/*
 * The event messages ShowEventMessages shows, sent as an int with the ShowMessage event.
 */
public enum MessageType
{
	BagtStolen = 0,
	Grenades = 1,
	Health = 2,
	Invincible = 3,
	Mines = 4,
	SpeedUp = 5,
	MoneyBack = 6,
	TommyGun = 7
}
