/*
 * Provides design-time support for an OLAP panel control: an About verb and a smart-tag list with
 * grid totals, zero display and data-source items. Initialize builds the verb and a single action
 * list. Each wrapper property on the list reads the component's same-named property through a
 * descriptor and writes it through the component change service, and both About entries reach the
 * component's ShowAboutBox by reflection.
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
	internal class C1OlapPanelDesigner : ControlDesigner
	{
		private DesignerActionListCollection _actions;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			string text = string.Format(Resources.About, component.GetType().Name);
			this.Verbs.Add(new DesignerVerb(text, new EventHandler(ShowAboutBox)));

			_actions = new DesignerActionListCollection();
			// ActionLists hands back this collection, so it is null before Initialize.
			_actions.Add(new C1OlapPanelDesignerActionList(component));
		}

		public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
		{
			get
			{
				return _actions;
			}
		}

		private void ShowAboutBox(object sender, EventArgs e)
		{
			// If the component has no public ShowAboutBox, the verb does nothing; the method must
			// take no parameters, since none are passed.
			MethodInfo mi = this.Component.GetType().GetMethod("ShowAboutBox");
			if (mi != null)
			{
				mi.Invoke(this.Component, null);
			}
		}

		internal class C1OlapPanelDesignerActionList : System.ComponentModel.Design.DesignerActionList
		{
			private DesignerActionItemCollection _actions;

			public C1OlapPanelDesignerActionList(IComponent component)
				:base(component)
			{
				_actions = new DesignerActionItemCollection();

				// Items appear in the order added; the Grid header groups the three toggles that
				// share its category, and each item's first argument names a public property of
				// this list.
				_actions.Add(new DesignerActionHeaderItem(Resources.GridOptions, "Grid"));
				_actions.Add(new DesignerActionPropertyItem("ShowTotalsRow", Resources.ShowTotalsRow, "Grid"));
				_actions.Add(new DesignerActionPropertyItem("ShowTotalsColumn", Resources.ShowTotalsColumn, "Grid"));
				_actions.Add(new DesignerActionPropertyItem("ShowZeros", Resources.ShowZeros, "Grid"));

				_actions.Add(new DesignerActionPropertyItem("DataSource", Resources.DataSource, "Data"));

				string text = string.Format(Resources.About, component.GetType().Name);
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", text, "Information"));
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				return _actions;
			}

			/// <summary>
			/// The bool cast unboxes the descriptor's value, so the component's property must be a
			/// bool for the getter to succeed.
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

			[AttributeProvider(typeof(IListSource))]
			public object DataSource
			{
				get { return this.GetProperty("DataSource"); }
				set { this.SetProperty("DataSource", value); }
			}

			private object GetProperty(string propName)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)[propName];
				return pd.GetValue(Component);
			}

			private void SetProperty(string propName, object value)
			{
				// The collection's indexer matches by property name, so each name used here must
				// match a property of the component.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)[propName];
				IComponentChangeService cs = Component.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				// Changing before and Changed after the write let the host record the edit for
				// undo and mark the designer as modified.
				cs.OnComponentChanging(Component, pd);
				pd.SetValue(Component, value);
				cs.OnComponentChanged(Component, pd, null, null);
			}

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
