/// <summary>
/// Wraps one disableTypes reason in an object set at construction.
/// </summary>
public class disableType
{
	public disableTypes type;

	public disableType(disableTypes pType)
	{
		type = pType;
	}
}
