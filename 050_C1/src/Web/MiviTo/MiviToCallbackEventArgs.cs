using System;
using System.Web;
using System.Web.Security;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Web.SessionState;
using C1.Win.DorviRo;
using System.Web.UI;
using System.Security.Cryptography;
using C1.Web.MiviToBase;

namespace C1.Web.MiviTo
{
	/// <summary>
	/// Event arguments for a MiviTo server-side callback event.
	/// </summary>
	public class MiviToCallbackEventArgs : EventArgs
	{
		private readonly string _parameter;
		/// <summary>
		/// The parameter is stored as given, so it may be null or empty.
		/// </summary>
		public MiviToCallbackEventArgs(string parameter)
		{
			_parameter = parameter;
		}

		/// <summary>
		/// Gets the parameter string passed to the server.
		/// </summary>
		public string Parameter
		{
			get
			{
				return this._parameter;
			}
		}
	}
}
