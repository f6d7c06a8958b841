// C1GridExtender: stands in no part; written here from its callers (the grid widget's conditional dependencies in
// WidgetDependency.cs: the pager's script when paging is on, the super panel's when it scrolls, the input widgets'
// when the filter row shows). Only those options are here; the grid's other options and its rendering are in no part.
using System.ComponentModel;

namespace C1.Web.Wijmo.Extenders.C1Grid
{
	/// <summary>How the grid scrolls.</summary>
	public enum ScrollMode
	{
		None,
		Auto,
		Horizontal,
		Vertical,
		Both
	}

	[WidgetDependencies(typeof(WijGrid))]
	public class C1GridExtender : WidgetExtenderControlBase
	{
		[WidgetOption]
		[DefaultValue(false)]
		public bool AllowPaging
		{
			get { return GetPropertyValue("AllowPaging", false); }
			set { SetPropertyValue("AllowPaging", value); }
		}

		[WidgetOption]
		[DefaultValue(false)]
		public bool ShowFilter
		{
			get { return GetPropertyValue("ShowFilter", false); }
			set { SetPropertyValue("ShowFilter", value); }
		}

		[WidgetOption]
		[DefaultValue(ScrollMode.None)]
		public ScrollMode ScrollMode
		{
			get { return GetPropertyValue("ScrollMode", ScrollMode.None); }
			set { SetPropertyValue("ScrollMode", value); }
		}

		internal ScrollMode _InternalScrollMode()
		{
			return ScrollMode;
		}
	}
}
