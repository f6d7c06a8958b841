/*
 * Gives the gallery control its design-time support. Initialize stores the component and turns on
 * template editing. The smart tag's OpenBuilder verb calls OpenBuilder here, which snapshots the
 * items and shows the editor form through ShowControlEditorForm. It then either refreshes the
 * design-time HTML or puts the snapshot back. TemplateGroups exposes one data-bindable ItemContent
 * template, and mobile mode replaces the preview with a placeholder span.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;
using System.Windows.Forms.Design;
using C1.Web.Wijmo.Controls.C1Gallery;
using MSHTML;
using C1.Web.Wijmo.Controls.Design.DorviRoCore;
using C1.Web.Wijmo.Controls.Design.UITypeEditors;

namespace C1.Web.Wijmo.Controls.Design.C1Gallery
{
	[SupportsPreviewControl(true)]
	public class C1GalleryDesigner : C1DataBoundControlDesigner
	{
		private C1.Web.Wijmo.Controls.C1Gallery.C1Gallery _control;
		private readonly string[] _templateNames;
		private DesignerActionListCollection _actionList;
		private TemplateGroupCollection _templateGroups;

		public C1GalleryDesigner()
		{
			// The single name serves both as the template definition's name and as the name of the
			// gallery property it edits.
			_templateNames = new string[1] { "ItemContent" };
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			_control = (C1.Web.Wijmo.Controls.C1Gallery.C1Gallery)component;
			SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
			SetViewFlags(ViewFlags.TemplateEditing, true);
		}

		public override string GetDesignTimeHtml()
		{
			if (_control.WijmoControlMode == WijmoControlMode.Mobile)
			{
				return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");
			}

			return base.GetDesignTimeHtml();
		}


		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionList == null)
				{
					_actionList = new DesignerActionListCollection();
					// Base lists come first and the gallery's own list follows; the collection is
					// built once and cached.
					_actionList.AddRange(base.ActionLists);
					_actionList.Add(new C1GalleryActionList(this));
				}
				return _actionList;
			}
		}

		public override TemplateGroupCollection TemplateGroups
		{
			get
			{
				// base.TemplateGroups is read on every call, and the cached group is appended to
				// it each time.
				TemplateGroupCollection templateGroups = base.TemplateGroups;
				if (_templateGroups == null)
				{
					_templateGroups = new TemplateGroupCollection();
					TemplateGroup templateGroup = new TemplateGroup("CommonItemTemplates", ((WebControl)ViewControl).ControlStyle);
					var td1 = new TemplateDefinition(this, _templateNames[0], _control, _templateNames[0], false);
					td1.SupportsDataBinding = true;
					templateGroup.AddTemplateDefinition(td1);
					_templateGroups.Add(templateGroup);
				}
				templateGroups.AddRange(_templateGroups);
				return templateGroups;
			}
		}

		public void OpenBuilder()
		{
			// Snapshot of the current items, in order, so that a dialog that does not end with OK
			// can be undone below.
			List<C1GalleryItem> tmp = new List<C1GalleryItem>();

			foreach (C1GalleryItem item in this._control.Items)
			{
				tmp.Add(item);
			}

			C1GalleryDesignerForm form = new C1GalleryDesignerForm(this._control);

			if (ShowControlEditorForm(_control, form))
			{
				UpdateDesignTimeHtml();
				return;
			}

			//rollback

			this._control.Items.Clear();

			// On any result other than OK, the collection is cleared and refilled from the
			// snapshot, which restores the item set and order from before the form opened.
			foreach (C1GalleryItem item in tmp)
			{
				this._control.Items.Add(item);
			}
		}

		public bool ShowControlEditorForm(object control, Form editorForm)
		{
			DialogResult isOk;
			// With a site, the dialog runs inside a designer transaction that is committed on OK
			// and cancelled otherwise, and change notifications bracket the edit. Without a site,
			// the form is shown as a plain modal dialog.
			IServiceProvider site = ((IComponent)control).Site;
			if (site != null)
			{
				IDesignerHost host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
				using (DesignerTransaction transaction = host.CreateTransaction(Localization.C1Localizer.GetString("C1Carousel.EditControl")))
				{
					IUIService uiService = (IUIService)site.GetService(typeof(IUIService));
					IComponentChangeService changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
					if (uiService != null)
					{
						changeService.OnComponentChanging(control, null);
						isOk = uiService.ShowDialog(editorForm);
					}
					else
					{
						// With no UI service, no dialog is shown and the result counts as not OK,
						// so the transaction is cancelled.
						isOk = DialogResult.None;
					}

					if (isOk == DialogResult.OK)
					{
						changeService.OnComponentChanged(control, null, null, null);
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
				isOk = editorForm.ShowDialog();
			}
			// The form is disposed on every path, so callers must not reuse it after this call.
			editorForm.Dispose();
			editorForm = null;

			return isOk == DialogResult.OK;
		}

		protected override bool UsePreviewControl
		{
			get
			{
				return true;
			}
		}

	}
}
