/// <summary>
/// Why a shop good cannot be bought: the level is too low, a needed building is missing, or the
/// most allowed are owned.
/// </summary>
public enum disableTypes
{
	none,
	level,
	entity,
	count,
}
