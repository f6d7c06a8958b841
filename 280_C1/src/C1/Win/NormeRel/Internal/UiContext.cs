/*
 * Holds process-wide static slots for a synchronization context and a host control; each setter
 * overwrites its slot, and each getter returns the last value set, or null before any set.
 */
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	internal static class UiContext
	{
		private static Control hostControl;
		private static System.Threading.SynchronizationContext syncContext;

		public static System.Threading.SynchronizationContext GetSyncContext()
		{
			return syncContext;
		}

		public static void SetSyncContext(System.Threading.SynchronizationContext value)
		{
			syncContext = value;
		}

		public static Control GetHostControl()
		{
			return hostControl;
		}

		public static void SetHostControl(Control value)
		{
			hostControl = value;
		}
	}
}
