/// <summary>
/// A call to the server that OnlineManager runs for its owner.
/// </summary>
public abstract class OnlineTask
{
	protected OnlineClient.Result m_lastResult = OnlineClient.Result.None;

	public OnlineClient.Result LastResult { get { return m_lastResult; } }

	public abstract void Run();
}
