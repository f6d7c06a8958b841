using System.Threading;
using System.Windows.Forms;

/// <summary>Stores the synchronization context and the control via which an asynchronous method has been invoked.</summary>
internal static class UiContext
{
	/// <summary>
	/// Static state is shared by every editor instance in the process, so the last value set wins.
	/// </summary>
	private static Control control;
	private static SynchronizationContext syncContext;

	public static SynchronizationContext SyncContext
	{
		get
		{
			return syncContext;
		}
		set
		{
			syncContext = value;
		}
	}

	/// <summary>The control via which an asynchronous method has been invoked.</summary>
	public static Control UiControl
	{
		get
		{
			return control;
		}
		set
		{
			control = value;
		}
	}
}
