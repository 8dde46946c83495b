/*
 * The player stats raised on the levelling screen.
 */
public enum StatType
{
	Power,
	Health,
	Speed,
	Uron
}
