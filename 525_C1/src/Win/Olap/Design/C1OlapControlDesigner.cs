/*
 * Gives an OLAP control two design-time routes: an About verb and a smart-tag list for its
 * DataSource. Initialize builds both, and both reach a public ShowAboutBox on the component by
 * reflection. The list's DataSource edits go through a property descriptor and the component
 * change service.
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
	internal class C1OlapControlDesigner : ControlDesigner
	{
		private DesignerActionListCollection _actions;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// Resources.About is formatted with the component's type name, so each control type
			// gets its own caption.
			string text = string.Format(Resources.About, component.GetType().Name);
			this.Verbs.Add(new DesignerVerb(text, new EventHandler(ShowAboutBox)));

			// Built once here; ActionLists returns this same collection, so it is null until
			// Initialize has run.
			_actions = new DesignerActionListCollection();
			_actions.Add(new C1OlapControlDesignerActionList(component));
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
			// Reflection finds a public method by name and calls it with no arguments; a component
			// without one is silently ignored.
			MethodInfo mi = this.Component.GetType().GetMethod("ShowAboutBox");
			if (mi != null)
			{
				mi.Invoke(this.Component, null);
			}
		}

		internal class C1OlapControlDesignerActionList : System.ComponentModel.Design.DesignerActionList
		{
			private DesignerActionItemCollection _actions;

			public C1OlapControlDesignerActionList(IComponent component)
				:base(component)
			{
				_actions = new DesignerActionItemCollection();

				// The first argument must match the DataSource property on this list by name.
				_actions.Add(new DesignerActionPropertyItem("DataSource", Resources.DataSource, "Data"));

				string text = string.Format(Resources.About, component.GetType().Name);
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", text, "Information"));
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				return _actions;
			}

			[AttributeProvider(typeof(C1OlapPanel))]
			public C1OlapPanel DataSource
			{
				get { return (C1OlapPanel)this.GetProperty("DataSource"); }
				set { this.SetProperty("DataSource", value); }
			}

			private object GetProperty(string propName)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)[propName];
				return pd.GetValue(Component);
			}

			private void SetProperty(string propName, object value)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)[propName];
				// Raising Changing before and Changed after the write lets the host record the
				// edit for undo and mark the form as modified.
				IComponentChangeService cs = Component.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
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
