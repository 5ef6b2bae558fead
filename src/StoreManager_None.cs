/// <summary>
/// The store manager of a build with no store: nothing can be bought.
/// </summary>
public class StoreManager_None
{
	public StoreManager_None()
	{
	}
}
