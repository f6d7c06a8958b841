using System;
using System.ComponentModel.Design;
using System.Drawing.Text;
using System.Resources;
using System.Windows.Forms;

namespace C1.Util.Styles
{
	/// <summary>
	/// Summary description for StyleEventArgs.
	/// </summary>
	public class StyleEventArgs : EventArgs
	{
		/// <summary>
		/// Storage for event arguments.
		/// </summary>
		public readonly Style style;

		/// <summary>
		/// Storage for event arguments.
		/// </summary>
		public readonly string attName;
		
		/// <summary>
		/// Storage for event arguments.
		/// </summary>
		public readonly object oldValue;
		
		/// <summary>
		/// Storage for event arguments.
		/// </summary>
		public readonly object newValue;

		/// <summary>
		/// Constructor.
		/// </summary>
		public StyleEventArgs(Style s, string name, object oldVal, object newVal) 
		{
			this.style = s;
			this.attName = name;
			this.oldValue = oldVal;
			this.newValue = newVal;
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public StyleEventArgs() 
		{
			this.style = null;
			this.attName = null;
			this.oldValue = null;
			this.newValue = null;
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public StyleEventArgs(string message) 
		{
			this.style = null;
			this.attName = message;
			this.oldValue = null;
			this.newValue = null;
		}
	}
}
