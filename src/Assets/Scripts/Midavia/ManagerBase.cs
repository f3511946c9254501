/// <summary>
/// Gives each manager a static Get that finds it in MetaManager by its type argument.
/// </summary>
public abstract class ManagerBase<T> : IManager
{
	public static T Get()
	{
		return MetaManager.Get().GetManager<T>();
	}
}
