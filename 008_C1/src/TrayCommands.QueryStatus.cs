// Written from its callers (DeleteComponentCommand's Checked, OleStatus, Supported and Visible): the other half of the
// partial command, which stands in no part.
using System;

internal static partial class TrayCommands
{
	internal partial class DeleteComponentCommand
	{
		/// <summary>
		/// Enables the command while the selection holds a component of the tray. The update is suspended while it
		/// runs, so the change it makes raises no command change that would ask for the status again; unless forced,
		/// a status asked for during a suspension is left as it is.
		/// </summary>
		private void QueryStatus(bool force)
		{
			if (IsSuspended && !force)
				return;
			IncrementSuspend();
			try
			{
				Enabled = HasTrayComponents();
			}
			finally
			{
				DecrementSuspend();
			}
		}
	}
}
