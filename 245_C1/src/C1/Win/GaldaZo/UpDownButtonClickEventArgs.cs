using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using System.Security.Permissions;

#pragma warning disable 1587
/// <summary>
/// C1.Win.GaldaZo.UpDownButtonClickEventArgs
/// </summary>
#pragma warning restore 1587
namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Contains information about an event concerning a button click of the <see cref="Spinner.UpDownButtonClick"/> event
    /// </summary>
    public class UpDownButtonClickEventArgs : System.EventArgs
    {
		/// <summary>
		/// Delta and Done are fixed only by the constructor, but Done also has a setter, so a
		/// handler can change it after the event is raised.
		/// </summary>
		private int eventDelta;
		private bool eventDone;
#pragma warning disable 1591
		public UpDownButtonClickEventArgs(int delta, bool done)
		{
			this.eventDelta	= delta;
			this.eventDone  = done;
		}
		/// <summary>
		/// Gets a value indicating how much the up or down button in the spinner was incremented or decremented since the last UpDownButtonClick event.
		/// </summary>
		public int Delta
		{
			get { return this.eventDelta; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the up-down button click has ended or is being repeated.
		/// </summary>
		public bool Done
		{
			// Handlers may overwrite this value, so code that reads Done after the handlers run
			// may see a different value than the one passed in.
			set { this.eventDone = value;}
			get { return this.eventDone; }
		}	
#pragma warning restore 1591
    }
}
