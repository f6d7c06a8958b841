/*
 * Exposes four properties of the designed map control as smart-tag entries: Center, Zoom,
 * ShowTools and Source. Each getter reads the component's current value by property name and casts
 * it. Each setter passes the name and new value to SetProperty. GetSortedActionItems builds the
 * item list once, pairing each property name with localized display and description strings, then
 * appends the base items.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.Wijmo.Controls.Design.Localization;
using C1.Web.Wijmo.Controls.C1Maps;

namespace C1.Web.Wijmo.Controls.Design.C1Maps
{
	class C1MapsDesignerActionList : DesignerActionListBase
	{
		/// <summary>
		/// Filled on the first call to GetSortedActionItems; later calls return this same
		/// collection, so the localized strings are read only once.
		/// </summary>
		private DesignerActionItemCollection items;

		public C1MapsDesignerActionList(C1MapsDesigner parent) : base(parent)
		{
		}

		public PointD Center
		{
			get
			{
				return (PointD)GetProperty(Component, "Center").GetValue(Component);
			}
			set
			{
				SetProperty("Center", value);
			}
		}


		public double Zoom
		{
			get
			{
				return (double)GetProperty(Component, "Zoom").GetValue(Component);
			}
			set
			{
				SetProperty("Zoom", value);
			}
		}


		public bool ShowTools
		{
			get
			{
				return (bool)GetProperty(Component, "ShowTools").GetValue(Component);
			}
			set
			{
				SetProperty("ShowTools", value);
			}
		}

		public MapSource Source
		{
			get
			{
				return (MapSource)GetProperty(Component, "Source").GetValue(Component);
			}
			set
			{
				SetProperty("Source", value);
			}
		}

		internal override bool SupportWijmoControlMode
		{
			get
			{
				return false;
			}
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (items == null)
			{
				items = new DesignerActionItemCollection();

				// The first argument must match a public property name on this class, because the
				// smart-tag panel binds each item to that property by name.
				items.Add(new DesignerActionPropertyItem("Center", C1Localizer.GetString("C1Maps.SmartTag.Center"), "Center", C1Localizer.GetString("C1Maps.SmartTag.CenterDesc")));
				items.Add(new DesignerActionPropertyItem("Zoom", C1Localizer.GetString("C1Maps.SmartTag.Zoom"), "Zoom", C1Localizer.GetString("C1Maps.SmartTag.ZoomDesc")));
				items.Add(new DesignerActionPropertyItem("ShowTools", C1Localizer.GetString("C1Maps.SmartTag.ShowTools"), "ShowTools", C1Localizer.GetString("C1Maps.SmartTag.ShowToolsDesc")));
				items.Add(new DesignerActionPropertyItem("Source", C1Localizer.GetString("C1Maps.SmartTag.Source"), "Source", C1Localizer.GetString("C1Maps.SmartTag.SourceDesc")));

				AddBaseSortedActionItems(items);
			}
			return items;
		}

	}
}
