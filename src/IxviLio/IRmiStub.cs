/*
 * Declares one method by which a stub handles a ReceivedMessage, returning a bool.
 */
namespace IxviLio
{
	public interface IRmiStub
	{
        bool ProcessReceivedMessage(ReceivedMessage msg);
	}
}
