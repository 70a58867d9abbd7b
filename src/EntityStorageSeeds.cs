/// <summary>
/// The granary: the storage of the seeds.
/// </summary>
public class EntityStorageSeeds : EntityStorage
{
	public static EntityStorageSeeds instance;
	public static string Serialized = string.Empty;

	public override void AfterWake()
	{
		base.AfterWake();
		instance = this;
	}
}
