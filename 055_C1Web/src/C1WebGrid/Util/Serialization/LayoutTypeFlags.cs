/*
 * Flag set of layout categories; All (0x1f) is the OR of the five single bits 0x1 through 0x10.
 */
using System;
using System.Web.UI.WebControls;
using C1.Web.C1WebGrid.Util.Serialization;

namespace C1.Web.C1WebGrid.Util.Serialization
{
	[Flags]
	public enum LayoutTypeFlags
	{
        None = 0,
		Styles = 0x1,
		Columns = 0x02,
		Appearance = 0x04,
		Behavior = 0x08,
		Sizes = 0x010,
		All = 0x1f
	}
}
