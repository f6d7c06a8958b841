namespace C1.Web.Wijmo.Controls.Design.C1AutoComplete
{
	using System;
	using System.Collections.Generic;
	using C1.Web.Wijmo.Controls.C1AutoComplete;
	using EnvDTE;
	using System.ComponentModel.Design;
	using System.Web.UI;
	using System.Text;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	/// <summary>
	/// Represents the System.Web.UI.Design.ControlDesigner for the 
	/// <see cref="C1AutoComplete"/> control.
	/// </summary>
	[System.Web.UI.Design.SupportsPreviewControl(true)]
	public class C1AutoCompleteDesigner : C1.Web.Wijmo.Controls.Design.Base.C1DataBoundControlDesigner
	{
		private C1AutoComplete _control;
		private DesignerActionListCollection _actionList;
		private TemplateGroupCollection _templateGroups;
		private static readonly string[] _templateNames = { "ItemContent" };

		/// <summary>
		/// Initializes this designer.
		/// </summary>
		/// <param name="component">The component to initialize.</param>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			_control = (C1AutoComplete)component;
			// The design-time HTML waits until the page has loaded, and template editing is
			// switched on for the ItemContent template.
			SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
			SetViewFlags(ViewFlags.TemplateEditing, true);
		}

		/// <summary>
		/// Returns the HTML markup to display at design-time.
		/// </summary>
		/// <returns>The HTML markup to display for the control at design time.</returns>
		public override string GetDesignTimeHtml()
		{
			// In mobile mode a fixed notice is rendered in place of the control preview.
			if (_control.WijmoControlMode == C1.Web.Wijmo.Controls.Base.WijmoControlMode.Mobile)
			{
				return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");
			}
			return base.GetDesignTimeHtml();
		}

		/// <summary>
		/// Action lists are collections of items that are used to create verb menu items 
		/// and links in the control designer to support quick access to control configuration 
		/// tasks.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionList == null)
				{
					_actionList = new DesignerActionListCollection();
					// The base designer's actions come first, followed by the autocomplete
					// smart-tag panel. The collection is built once and cached.
					_actionList.AddRange(base.ActionLists);
					_actionList.Add(new C1AutoCompleteActionList(this));
				}
				return _actionList;
			}
		}

		/// <summary>
		/// Gets the collection of template groups to provide C1AutoComplete
		/// templates in the build-form.
		/// </summary>
		public override TemplateGroupCollection TemplateGroups
		{
			get
			{
				// The base groups are fetched fresh on every call, but the ItemContent group is
				// built once and then appended each time.
				TemplateGroupCollection collections = base.TemplateGroups;
				if (_templateGroups == null)
				{
					_templateGroups = new TemplateGroupCollection();
					TemplateGroup groupCommon = new TemplateGroup("CommonItemTemplates", ((WebControl)ViewControl).ControlStyle);
					// The template name doubles as the property name on the control, so it must
					// match the control's template property.
					TemplateDefinition tdItemTemplate = new TemplateDefinition(this, _templateNames[0], _control, _templateNames[0], false);
					tdItemTemplate.SupportsDataBinding = true;
					groupCommon.AddTemplateDefinition(tdItemTemplate);
					_templateGroups.Add(groupCommon);
				}
				collections.AddRange(_templateGroups);
				return collections;
			}
		}

		/// <summary>
		/// Opens the designer form.
		/// </summary>
		public void OpenBuilder()
		{
			// Snapshot of the item references taken before the dialog opens, so a cancelled edit
			// can put the collection back as it was. Only the list membership is restored;
			// property changes made to an existing item while the dialog was open are not undone.
			List<C1AutoCompleteDataItem> prevTabsData = new List<C1AutoCompleteDataItem>();
			foreach (C1AutoCompleteDataItem newItem in _control.Items)
			{
				prevTabsData.Add(newItem);
			}

			C1AutoCompleteDesignerForm editorForm = new C1AutoCompleteDesignerForm(_control);
			if (!ShowControlEditorForm(_control, editorForm))
			{
				// Reached when the dialog returns anything but OK, including when no IUIService
				// was available and nothing was shown.
				_control.Items.Clear();
				foreach (C1AutoCompleteDataItem newItem in prevTabsData)
				{
					this._control.Items.Add(newItem);
				}
			}
			else
			{
				// Only an accepted edit refreshes the design surface; the cancelled path restores
				// the items without redrawing.
				UpdateDesignTimeHtml();
			}
		}

		/// <summary>
		/// Invokes the form that will be associated with the passed collection object.
		/// </summary>
		/// <param name="control">The collection of pages that repesents the control.</param>
		/// <param name="editorForm">The form that will be invoked.</param>
		/// <returns>True, if the form was invoked successfully; otherwise, false.</returns>
		public bool ShowControlEditorForm(object control, System.Windows.Forms.Form editorForm)
		{
			DialogResult result;
			IServiceProvider provider = ((IComponent)control).Site;
			
			if (provider != null)
			{
				// All changes made in the dialog go into one designer transaction, so committing
				// or cancelling treats the whole edit as a single undoable step.
				using (DesignerTransaction transaction = ((IDesignerHost)provider.GetService(typeof(IDesignerHost))).CreateTransaction(Localization.C1Localizer.GetString("C1AutoComplete.EditControl")))
				{
					IUIService service = (IUIService)provider.GetService(typeof(IUIService));
					IComponentChangeService service2 = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService));
					if (service != null)
					{
						// The change notification is raised before the dialog opens, so the host
						// can record the component's state ahead of the edit.
						service2.OnComponentChanging(control, null);
						result = service.ShowDialog(editorForm);
					}
					else
					{
						// Without an IUIService the dialog is never shown and the result counts as
						// not OK, which cancels the transaction.
						result = DialogResult.None;
					}
					if (result == DialogResult.OK)
					{
						// OnComponentChanged is raised only on OK, before the commit, so the host
						// persists the edited state.
						service2.OnComponentChanged(control, null, null, null);
						transaction.Commit();
					}
					else
					{
						transaction.Cancel();
					}
				}
			}
			else
			{
				// With no site there is no designer host and no transaction, so the form is shown
				// as a plain modal dialog.
				result = editorForm.ShowDialog();
			}

			// The form is disposed here on every path, so a caller must not reuse the form it
			// passed in.
			editorForm.Dispose();
			editorForm = null;
			return (result == DialogResult.OK);
		}

		/// <summary>
		/// Gets a value that indicates whether the designer should use 
		/// the design-time HTML returned by the System.Web.UI.Design.ControlDesigner.GetDesignTimeHtml()
		/// method as the design-time HTML in both design view and as a preview in the toolbox.
		/// </summary>
		protected override bool UsePreviewControl
		{
			get
			{
				return true;
			}
		}

	}
}
