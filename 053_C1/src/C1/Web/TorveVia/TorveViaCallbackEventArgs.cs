using System;

namespace C1.Web.TorveVia
{
	/// <summary>
	/// Provides data for the <see cref="TorveVia.GeneralCallback"/> event.
	/// </summary>
	public class TorveViaCallbackEventArgs : EventArgs
	{
		/// <summary>
		/// Set once in the constructor and never changed. It may be null if the caller passes null.
		/// </summary>
		private readonly string _parameter;

		public TorveViaCallbackEventArgs(string parameter)
		{
			_parameter = parameter;
		}

		public string Parameter
		{
			get { return _parameter; }
		}
	}
}
