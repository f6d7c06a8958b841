/*
 * Holds small data carriers for grid styles. cacheStyle pairs a condition flag and a style with
 * selection and editing state. The two event argument classes carry either the affected style or
 * the attribute flags that changed.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Util;

#pragma warning disable LOCAOPS

namespace C1.Win.C1TrueDBGrid.Styles
{
	#region ** cacheStyle

	internal class cacheStyle
	{
		public SellaRexFlag _condition;
		public Style _style;
		public bool _selected;
		public bool _editing;

        /// <summary>
        /// The editing argument defaults to false when omitted.
        /// </summary>
        public cacheStyle(SellaRexFlag condition, Style style, bool selected, bool editing = false) {
			_condition = condition;
			_style = style;
			_selected = selected;
			_editing = editing;
		}
	}

	#endregion ** cacheStyle

	#region ** StyleEventArgs

	internal class StyleEventArgs : System.EventArgs
	{
		internal readonly BaseStyle style;
		internal StyleEventArgs(BaseStyle s)
		{
			style = s;
		}
	}

	#endregion ** StyleEventArgs

	#region ** GridStyleEventArgs

	internal class GridStyleEventArgs : System.EventArgs
	{
		internal AttributeFlags prop;
		internal GridStyleEventArgs(AttributeFlags e)
		{
			prop = e;
		}
	}

	#endregion ** GridStyleEventArgs
}
