/*
 * Supplies design-time support for an OLAP page control: an About verb plus a smart-tag panel
 * grouping grid, chart, raw-data and data-source settings. Initialize creates the verb and one
 * action list, whose constructor fixes the items and their order. Each wrapper property on the
 * list forwards to the component's property of the same name through GetProperty and SetProperty.
 * Both the verb and the list's About item reach the component's own ShowAboutBox method by
 * reflection.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Win.Olap.Properties;

namespace C1.Win.Olap.Design
{
	internal class C1OlapPageDesigner : ControlDesigner
	{
		private DesignerActionListCollection _actions;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			string text = string.Format(Resources.About, component.GetType().Name);
			this.Verbs.Add(new DesignerVerb(text, new EventHandler(ShowAboutBox)));

			_actions = new DesignerActionListCollection();
			// ActionLists returns this collection, so it stays null until Initialize runs.
			_actions.Add(new C1OlapPageDesignerActionList(component));
		}

		public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
		{
			get
			{
				return _actions;
			}
		}

		/// <summary>
		/// Verb handler: finds a public ShowAboutBox by name and calls it with no arguments; if the
		/// component has none, the verb does nothing.
		/// </summary>
		private void ShowAboutBox(object sender, EventArgs e)
		{
			MethodInfo mi = this.Component.GetType().GetMethod("ShowAboutBox");
			if (mi != null)
			{
				mi.Invoke(this.Component, null);
			}
		}

		internal class C1OlapPageDesignerActionList : System.ComponentModel.Design.DesignerActionList
		{
			/// <summary>
			/// Filled once in the constructor; the panel lists items in this order, not in the
			/// order the wrapper properties are declared, so ShowLegend comes before ShowTitle.
			/// </summary>
			private DesignerActionItemCollection _actions;

			public C1OlapPageDesignerActionList(IComponent component)
				:base(component)
			{
				_actions = new DesignerActionItemCollection();

				// Each header's category string groups the property items that share it, and each
				// property item's first argument must name a public property of this list.
				_actions.Add(new DesignerActionHeaderItem(Resources.GridOptions, "Grid"));
				_actions.Add(new DesignerActionPropertyItem("ShowTotalsRow", Resources.ShowTotalsRow, "Grid"));
				_actions.Add(new DesignerActionPropertyItem("ShowTotalsColumn", Resources.ShowTotalsColumn, "Grid"));
				_actions.Add(new DesignerActionPropertyItem("ShowZeros", Resources.ShowZeros, "Grid"));
				_actions.Add(new DesignerActionPropertyItem("ShowDetailOnRightClick", Resources.ShowDetailOnRightClick, "Grid"));
				_actions.Add(new DesignerActionPropertyItem("ShowSelectionStatus", Resources.ShowSelectionStatus, "Grid"));

				_actions.Add(new DesignerActionHeaderItem(Resources.ChartOptions, "Chart"));
				_actions.Add(new DesignerActionPropertyItem("ChartType", Resources.ChartType, "Chart"));
				_actions.Add(new DesignerActionPropertyItem("Palette", Resources.Palette, "Chart"));
				_actions.Add(new DesignerActionPropertyItem("ShowLegend", Resources.ShowLegend, "Chart"));
				_actions.Add(new DesignerActionPropertyItem("ShowTitle", Resources.ShowTitle, "Chart"));
				_actions.Add(new DesignerActionPropertyItem("ShowGridLines", Resources.ShowGridLines, "Chart"));
				_actions.Add(new DesignerActionPropertyItem("Stacked", Resources.Stacked, "Chart"));

				_actions.Add(new DesignerActionHeaderItem(Resources.RawDataOptions, "RawData"));
				_actions.Add(new DesignerActionPropertyItem("ShowRawData", Resources.ShowRawData, "RawData"));
				
				// No header item is added for the Data or Information categories.
				_actions.Add(new DesignerActionPropertyItem("DataSource", Resources.DataSource, "Data"));

				string text = string.Format(Resources.About, component.GetType().Name);
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", text, "Information"));
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				return _actions;
			}

			/// <summary>
			/// Each wrapper unboxes the component's value with a direct cast, so the component's
			/// property must have exactly this type or the getter throws InvalidCastException.
			/// </summary>
			public bool ShowTotalsRow
			{
				get { return (bool)this.GetProperty("ShowTotalsRow"); }
				set { this.SetProperty("ShowTotalsRow", value); }
			}

			public bool ShowTotalsColumn
			{
				get { return (bool)this.GetProperty("ShowTotalsColumn"); }
				set { this.SetProperty("ShowTotalsColumn", value); }
			}

			public bool ShowZeros
			{
				get { return (bool)this.GetProperty("ShowZeros"); }
				set { this.SetProperty("ShowZeros", value); }
			}

			public bool ShowDetailOnRightClick
			{
				get { return (bool)this.GetProperty("ShowDetailOnRightClick"); }
				set { this.SetProperty("ShowDetailOnRightClick", value); }
			}

			public bool ShowSelectionStatus
			{
				get { return (bool)this.GetProperty("ShowSelectionStatus"); }
				set { this.SetProperty("ShowSelectionStatus", value); }
			}


			public ChartType ChartType
			{
				get { return (ChartType)this.GetProperty("ChartType"); }
				set { this.SetProperty("ChartType", value); }
			}

			public C1.Win.DorviRo.ColorGeneration Palette
			{
				get { return (C1.Win.DorviRo.ColorGeneration)this.GetProperty("Palette"); }
				set { this.SetProperty("Palette", value); }
			}

			public bool ShowTitle
			{
				get { return (bool)this.GetProperty("ShowTitle"); }
				set { this.SetProperty("ShowTitle", value); }
			}

			public ShowLegend ShowLegend
			{
				get { return (ShowLegend)this.GetProperty("ShowLegend"); }
				set { this.SetProperty("ShowLegend", value); }
			}

			public bool ShowGridLines
			{
				get { return (bool)this.GetProperty("ShowGridLines"); }
				set { this.SetProperty("ShowGridLines", value); }
			}

			public bool Stacked
			{
				get { return (bool)this.GetProperty("Stacked"); }
				set { this.SetProperty("Stacked", value); }
			}

			public bool ShowRawData
			{
				get { return (bool)this.GetProperty("ShowRawData"); }
				set { this.SetProperty("ShowRawData", value); }
			}

			/// <summary>
			/// AttributeProvider makes design tools take this property's attributes from
			/// IListSource, so the smart tag can offer data source choices for an otherwise untyped
			/// object.
			/// </summary>
			[AttributeProvider(typeof(IListSource))]
			public object DataSource
			{
				get { return this.GetProperty("DataSource"); }
				set { this.SetProperty("DataSource", value); }
			}

			/// <summary>
			/// Reading through TypeDescriptor sees the component's properties as the design
			/// environment exposes them, including any filtering the designer applies.
			/// </summary>
			private object GetProperty(string propName)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)[propName];
				return pd.GetValue(Component);
			}

			/// <summary>
			/// Changing is raised before and Changed after the value is written, so the host can
			/// record the edit for undo and mark the form modified.
			/// </summary>
			private void SetProperty(string propName, object value)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)[propName];
				IComponentChangeService cs = Component.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				cs.OnComponentChanging(Component, pd);
				pd.SetValue(Component, value);
				cs.OnComponentChanged(Component, pd, null, null);
			}

			/// <summary>
			/// Target of the About action item; it repeats the verb handler's lookup because the
			/// action item calls a method on this list, not on the designer.
			/// </summary>
			private void ShowAboutBox()
			{
				MethodInfo mi = Component.GetType().GetMethod("ShowAboutBox");
				if (mi != null)
				{
					mi.Invoke(Component, null);
				}
			}
		}
	}
}
