using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Globalization;
using C1.Win.ExpressionEditor.Localization;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using SmartAssembly.Attributes;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace C1.Win.ExpressionEditor.Design
{
	/// <summary>
	/// Represents the C1ExpressionEditorPanel designer.
	/// </summary>
	public class C1ExpressionEditorPanelDesigner : ControlDesigner
	{
		private C1ExpressionEditorPanel _panel;
		private DesignerActionListCollection _actions;

		/// <summary>
		/// Initializes the designer with the specified component.  <see cref="IDesigner.Initialize"/>
		/// </summary>
		/// <param name="component">The component to accociate the designer with. This component must always be an instance of <see cref="Control"/>.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			// Only Control is checked. _panel is used unguarded below, so the component is
			// expected to be a C1ExpressionEditorPanel.
			if (!(component is Control))
				throw new ArgumentException();
			_panel = component as C1ExpressionEditorPanel;

			// Caption from the runtime type name, e.g. "About C1ExpressionEditorPanel".
			Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_panel.GetType().Name), new EventHandler(AboutBox)));
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="C1ExpressionEditorPanelDesigner"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		/// <summary>
		/// True only when the panel is sited and IComponentChangeService is available. It raises
		/// nothing itself.
		/// </summary>
		internal bool OnChanging()
		{
			if (_panel != null && _panel.Site != null)
			{
				IComponentChangeService s = (IComponentChangeService)_panel.Site.GetService(typeof(IComponentChangeService));
				if (s !=  null)
					return true;
			}
			return false;
		}
		internal void OnChanged()
		{
			if (_panel != null && _panel.Site != null)
			{
				IComponentChangeService s = (IComponentChangeService)_panel.Site.GetService(typeof(IComponentChangeService));
				if (s != null)
				{
					try
					{
						// No member is passed, so the whole panel is reported as changed and
						// re-serialized. Errors go to a message box.
						s.OnComponentChanging(_panel, null);
						s.OnComponentChanged(_panel, null, null, null);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, "Microsoft Visual Studio");
					}
				}
			}
		}

		/// <summary>
		/// Does nothing when unsited or when the name does not resolve, and swallows setter
		/// exceptions.
		/// </summary>
		internal void SetProperty(string propertyName, object value)
		{
			if (_panel != null && OnChanging())
			{
				try
				{
					PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_panel)[propertyName];
					if (propDesc != null && _panel != null)
					{
						propDesc.SetValue(_panel, value);
						OnChanged();
					}
				}
				catch {} // ignore all errors...
			}
		}

		private void AboutBox(object sender, EventArgs e)
		{
			// Bring up the AboutBox dialog box.
			_panel.ShowAboutBox();
		}
        internal static string GetAboutVerbCaption(string name)
        {
            return string.Format(CultureInfo.CurrentCulture, DesignStrings.StrAboutVerbCaption, name);
        }

		/// <summary>
		/// List of action items to display in the smart tag panel for the C1ExpressionEditorPanel control.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if(_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new C1ExpressionEditorPanelActionList(this));
				}
				return _actions;
			}
		}
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class C1ExpressionEditorPanelActionList : DesignerActionList
	{
		private DesignerActionUIService _designerActionUIservice;
		private C1ExpressionEditorPanelDesigner _designer;
		private C1ExpressionEditorPanel _panel;
		private DesignerActionItemCollection _actions;

		public C1ExpressionEditorPanelActionList(C1ExpressionEditorPanelDesigner designer)
			: base(designer.Component)
		{
			_designer = designer;
			_panel = designer.Component as C1ExpressionEditorPanel;
			_designerActionUIservice = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		public C1ExpressionEditor ExpressionEditor
        {
			get { return _panel.ExpressionEditor; }
			set 
            {
				// Routed through the designer so the change service records the change.
				_designer.SetProperty("ExpressionEditor", value);
			}
		}


		/// <summary>
		/// Called by name from the method item in GetSortedActionItems, so keep the two names in
		/// step.
		/// </summary>
		private void ShowAboutBox()
		{
			_panel.ShowAboutBox();
		}
		
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// The item list is built once and cached.
			if(_actions == null)
			{
				_actions = new DesignerActionItemCollection();

				// "Data" is the group key that the ExpressionEditor item joins. DesignStrings.Data
				// is only the displayed header.
				_actions.Add(new DesignerActionHeaderItem(DesignStrings.Data, "Data"));
				_actions.Add(new DesignerActionPropertyItem("ExpressionEditor", DesignStrings.ChooseExpressionEditor, "Data", DesignStrings.ExpressionEditor));

				_actions.Add(new DesignerActionMethodItem(this, 
					"ShowAboutBox", C1ExpressionEditorPanelDesigner.GetAboutVerbCaption(_panel.GetType().Name)));
			}
			return _actions;
		}
	}
}
