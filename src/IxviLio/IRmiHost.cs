namespace IxviLio
{
	/// <summary>
	/// Marks the object that owns the connection and hands received messages to its stubs.
	/// </summary>
	public interface IRmiHost
	{
	}
}
