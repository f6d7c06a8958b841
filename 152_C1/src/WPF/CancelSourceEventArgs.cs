using System;
using System.Linq;

using System.ComponentModel;

namespace C1.WPF
{
	/// <summary>
	/// Contains state information and event data raised from various cancel operation.
	/// </summary>
	public class CancelSourceEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Gets or sets the container item from which event raised.
		/// </summary>
		public Object Source { get; set; }
	}
}
