using System;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Contains information passed when a <see cref="C1DropDownControl.DropDownClosed"/> event is fired.
    /// </summary>
    public class DropDownClosedEventArgs : EventArgs
    {
#pragma warning disable 1591
		/// <summary>
		/// Readonly field, so handlers can read the value but cannot change it after construction.
		/// </summary>
		public readonly bool Selected;
		/// <summary>
		/// Only a flag is passed. The event data does not say which item or value was chosen.
		/// </summary>
		public DropDownClosedEventArgs(bool selected)
		{
			Selected = selected;
		}
#pragma warning restore 1591
    }
}
