/// <summary>
/// A call to the server that OnlineManager runs for its owner.
/// </summary>
public abstract class OnlineTask
{
	public OnlineClient.Result LastResult { get; protected set; }

	public abstract void Run();
}
