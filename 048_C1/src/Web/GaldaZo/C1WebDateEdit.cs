// Written from its callers: no part holds the date editor. ResourcesWorker names it with the masked edit's scripts
// and its own, and the toolbox markup in Constants names its tag. The posted text is read as a date of the editor's
// culture and written back in its DateFormat.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using C1.Web.GaldaZo.Common;

namespace C1.Web.GaldaZo
{
	/// <summary>
	/// A web text box that takes a date.
	/// </summary>
	[ToolboxData(Constants.C1WebDateEditToolboxData)]
	[Designer(typeof(C1.Web.GaldaZo.Design.C1WebInputDesigner))]
	public class C1WebDateEdit : C1WebMaskEdit
	{
		/// <summary>
		/// The date; none while the text is empty.
		/// </summary>
		[Category("Behavior"), DefaultValue(null)]
		public DateTime? Value
		{
			get { return (DateTime?)ViewState["Value"]; }
			set
			{
				ViewState["Value"] = value;
				base.Text = value.HasValue ? value.Value.ToString(DateFormat, Culture) : string.Empty;
			}
		}

		/// <summary>
		/// The .NET date format that writes the date ("d": the culture's short date).
		/// </summary>
		[Category("Behavior"), DefaultValue("d")]
		public string DateFormat
		{
			get { return (string)ViewState["DateFormat"] ?? "d"; }
			set { ViewState["DateFormat"] = value; }
		}

		/// <summary>
		/// Reads the posted text as a date of the culture: an empty text clears the date, one that is no date is
		/// refused.
		/// </summary>
		protected override bool ParseText(string postedText, out string text)
		{
			if (postedText.Trim().Length == 0)
			{
				ViewState["Value"] = null;
				text = string.Empty;
				return true;
			}
			DateTime date;
			if (!DateTime.TryParse(postedText, Culture, DateTimeStyles.AllowWhiteSpaces, out date))
			{
				text = postedText;
				return false;
			}
			ViewState["Value"] = date;
			text = date.ToString(DateFormat, Culture);
			return true;
		}

		protected override string GetDisplayText()
		{
			return Text;
		}
	}
}
