/// <summary>
/// Enum list of animation situation
/// </summary>
public enum AnimationSituation 
{
	/// <summary>
	/// NONE is value 0, the default for an unset field.
	/// </summary>
	NONE,
	DEFAULT,
	RANDOMMOVE,

	MOVERIGHT,
	MOVELEFT,
	MOVEFORW,
	MOVEBACK,
	HUNGRY,
	EAT,

	STAY,
	READY,
    CLICK,

    HARVEST,
    SPEEDUP,
	DESTROY
}
