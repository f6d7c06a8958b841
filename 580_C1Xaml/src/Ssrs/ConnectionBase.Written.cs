// Written from its callers: the other half of ConnectionBase.ChannelWrapper (ConnectionBase.cs holds the constructor,
// Dispose and Abort, which call Close): the wrapper leaves the channel's operation context and closes the channel, or
// aborts it when asked to or when closing fails.
using System.ServiceModel;

namespace C1.Xaml.Ssrs
{
	public abstract partial class ConnectionBase
	{
		internal partial struct ChannelWrapper<T>
		{
			void Close(bool abort)
			{
				if (_scope != null)
				{
					_scope.Dispose();
					_scope = null;
				}
				if (Channel == null)
					return;
				if (!abort && Channel.State != CommunicationState.Faulted)
				{
					try
					{
						Channel.Close();
					}
					catch (CommunicationException)
					{
						Channel.Abort();
					}
					catch (System.TimeoutException)
					{
						Channel.Abort();
					}
				}
				else
				{
					Channel.Abort();
				}
				Channel = null;
			}
		}
	}
}
