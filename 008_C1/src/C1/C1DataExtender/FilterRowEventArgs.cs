using System;

namespace C1.C1DataExtender
{
	/// <summary>
	/// Defines data for <see cref="FilterRowEventHandler"/>.
	/// </summary>
	public class FilterRowEventArgs : EventArgs
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public FilterRowEventArgs()
		{
		}
	}
}
