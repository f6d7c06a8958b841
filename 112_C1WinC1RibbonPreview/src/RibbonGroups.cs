/*
 * Groups five ribbon groups of a C1RibbonPreview control so the designer can show and persist them
 * as one expandable object. The constructor wraps each of the control's internal group fields in
 * its own RibbonPreviewGroup, and the read-only properties hand out those same wrappers for the
 * life of the object. Each property is marked for content serialization, so the designer writes
 * the group's own settings instead of replacing the wrapper. The matching ShouldSerialize method
 * decides through Util.ShouldSerializeObject whether that group is written at all.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;

using C1.Win.C1RibbonPreview.Localization;

namespace C1.Win.C1RibbonPreview
{
	[TypeConverter(typeof(UnsortedExpandableConverter))]
	public class RibbonGroups
	{
		RibbonPreviewGroup _report;
		RibbonPreviewGroup _page;
		RibbonPreviewGroup _navigation;
		RibbonPreviewGroup _zoom;
		RibbonPreviewGroup _tools;

		#region constructor

		/// <summary>
		/// Only code in this assembly can build the set. rpc must already hold its five group
		/// fields, since each wrapper is bound to one of them here and is never swapped later.
		/// </summary>
		internal RibbonGroups(C1RibbonPreview rpc)
		{
			_report = new RibbonPreviewGroup(rpc, rpc._reportGroup);
			_page = new RibbonPreviewGroup(rpc, rpc._pageGroup);
			_navigation = new RibbonPreviewGroup(rpc, rpc._navigationGroup);
			_zoom = new RibbonPreviewGroup(rpc, rpc._zoomGroup);
			_tools = new RibbonPreviewGroup(rpc, rpc._toolsGroup);
		}

		#endregion

		#region public

		/// <summary>
		/// No setter is needed, because content serialization edits the returned wrapper in place;
		/// the other four group properties follow the same pattern.
		/// </summary>
		[C1Description("RibbonGroups.Report", "Gets the element for the Report group.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public RibbonPreviewGroup Report
		{
			get { return _report; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeReport()
		{
			// The designer finds this method by name through the ShouldSerialize convention, so
			// renaming Report means renaming this method too.
			return Util.ShouldSerializeObject(_report);
		}

		[C1Description("RibbonGroups.Page", "Gets the element for the Page group.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public RibbonPreviewGroup Page
		{
			get { return _page; }
		}

		//area for conditional serialization
		protected bool ShouldSerializePage()
		{
			return Util.ShouldSerializeObject(_page);
		}

		[C1Description("RibbonGroups.Navigation", "Gets the element for the Navigation group.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public RibbonPreviewGroup Navigation
		{
			get { return _navigation; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeNavigation()
		{
			return Util.ShouldSerializeObject(_navigation);
		}

		[C1Description("RibbonGroups.Zoom", "Gets the element for the Zoom group.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public RibbonPreviewGroup Zoom
		{
			get { return _zoom; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeZoom()
		{
			return Util.ShouldSerializeObject(_zoom);
		}

		[C1Description("RibbonGroups.Tools", "Gets the element for the Tools group.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public RibbonPreviewGroup Tools
		{
			get { return _tools; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeTools()
		{
			return Util.ShouldSerializeObject(_tools);
		}

		#endregion
	}
}
