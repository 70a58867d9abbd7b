/// <summary>
/// The warehouse: the storage of the tools and products.
/// </summary>
public class EntityStorageToolsAndProds : EntityStorage
{
	public static EntityStorageToolsAndProds instance;
	public static string Serialized = string.Empty;

	public override void AfterWake()
	{
		base.AfterWake();
		instance = this;
	}
}
