/*
 * Event data carrying one string parameter, fixed at construction and read back through Parameter.
 */
namespace C1.Web.MiviTo
{
	using System;

	public class MiviToCallbackEventArgs : System.EventArgs
	{
		private readonly string parameter;

		public MiviToCallbackEventArgs(string parameter)
		{
			this.parameter = parameter;
		}

		public string Parameter
		{
			get{ return this.parameter; }
		}
	}
}
