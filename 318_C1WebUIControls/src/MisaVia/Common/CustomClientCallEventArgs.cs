using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using C1.MisaVia;

namespace C1.Web.UI.Controls.MisaVia.Common
{
	/// <summary>
	/// Custom client call event info.
	/// </summary>
	public class CustomClientCallEventArgs : EventArgs
	{
		/// <summary>
		/// Passed through as given; the event args never inspect or copy it.
		/// </summary>
		private object _customCommand;


		/// <summary>
		/// Initializes new instance of CustomClientCallEventArgs.
		/// </summary>
		/// <param name="CustomCommand">Custom client command.</param>
		public CustomClientCallEventArgs(object CustomCommand)
		{
			_customCommand = CustomCommand;
		}

		/// <summary>
		/// Custom command.
		/// </summary>
		public object CustomCommand
		{
			get
			{
				return _customCommand;
			}
		}
	}
	
}
