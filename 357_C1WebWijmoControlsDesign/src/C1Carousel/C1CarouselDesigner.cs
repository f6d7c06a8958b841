/*
 * Provides design-time support for the carousel as a data-bound control. Initialize caches the
 * control and enables template editing. ActionLists and the "ItemContent" template group are built
 * lazily and cached. OpenBuilder copies the Items list, shows the builder form through
 * ShowControlEditorForm inside a designer transaction, and then either refreshes the design view
 * or puts the copied list back, depending on whether the dialog returned OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Data.Common;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Web.Wijmo.Controls.C1Carousel;
using C1.Web.Wijmo.Controls.Base;


namespace C1.Web.Wijmo.Controls.Design.C1Carousel
{
	[SupportsPreviewControl(true)]
	public class C1CarouselDesigner : C1DataBoundControlDesigner
	{
		#region fields

        private C1.Web.Wijmo.Controls.C1Carousel.C1Carousel _control;
        private DesignerActionListCollection _actionList;
        private TemplateGroupCollection _templateGroups;

		/// <summary>
		/// The same name is used both as the template's display name and as the name of the control
		/// property that holds the template, so the carousel must expose a template property called
		/// "ItemContent".
		/// </summary>
		static readonly string[] _templateNames = new string[] { 
            "ItemContent" 
        };

		#endregion

		#region properties

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built on the first read and reused after that. The base lists go in first, then
                // the carousel list.
                if (_actionList == null)
                {
                    _actionList = new DesignerActionListCollection();
                    _actionList.AddRange(base.ActionLists);
                    _actionList.Add(new C1CarouselActionList(this));
                }
                return _actionList;
            }
        }

        public override TemplateGroupCollection TemplateGroups
        {
            get
            {
                // Base groups are read on every call. The cached carousel group is then appended
                // to whatever collection base returns.
                TemplateGroupCollection baseTemplateColl = base.TemplateGroups;
                if (_templateGroups == null)
                {
                    _templateGroups = new TemplateGroupCollection();

                    // The group takes the style of the view control currently being rendered.
                    TemplateGroup group = new TemplateGroup("CommonItemTemplates", this.ViewControl.ControlStyle);
                    TemplateDefinition templateDef = new TemplateDefinition(this, _templateNames[0], this._control, _templateNames[0], false);
                    // Lets the template editor offer data-binding for controls inside ItemContent.
                    templateDef.SupportsDataBinding = true;
                    group.AddTemplateDefinition(templateDef);

                    _templateGroups.Add(group);
                }

                baseTemplateColl.AddRange(_templateGroups);
                return baseTemplateColl;
            }
        }

		#endregion

		#region methods

        /// <summary>
        /// Open designer form
        /// </summary>
        public void OpenBuilder()
        {
            // The backup holds the same item objects in their original order. On cancel, the
            // collection's membership and order are restored to what they were before the dialog.
            List<C1CarouselItem> _listItemBackup = new List<C1CarouselItem>();
            foreach (var ite in this._control.Items)
            {
                _listItemBackup.Add(ite);
            }

            C1CarouselDesignerForm dlg = new C1CarouselDesignerForm(this._control);
            bool ok = ShowControlEditorForm(_control, dlg);
            if (ok)
            {
                // Only the OK path refreshes the design view. The cancel path restores the items
                // without refreshing.
                this.UpdateDesignTimeHtml();
            }
            else
            {
                this._control.Items.Clear();
                foreach (var backupItem in _listItemBackup)
                {
                    this._control.Items.Add(backupItem);
                }
            }
        }

		public bool ShowControlEditorForm(object control, Form editorForm)
		{
			DialogResult result;
            // A sited control has its dialog shown through designer services inside a transaction.
            // An unsited control just gets a plain modal dialog.
            IServiceProvider site = ((IComponent)control).Site;
			if (site != null)
			{
				using (DesignerTransaction transaction = ((IDesignerHost)site.GetService(typeof(IDesignerHost))).CreateTransaction(C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("C1Carousel.EditControl")))
				{
                    IUIService iuiserv = (IUIService)site.GetService(typeof(IUIService));
                    IComponentChangeService componentChgServ = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                    // Without an IUIService the dialog is never shown. The result is None, so the
                    // transaction is cancelled.
                    if (iuiserv != null)
                    {
                        // Change notifications wrap the dialog, the "changing" one before it and
                        // the "changed" one only on OK. This lets the host record the edit as a
                        // single undoable change inside the transaction.
                        componentChgServ.OnComponentChanging(control, null);
                        result = iuiserv.ShowDialog(editorForm);
                    }
                    else
                    {
                        result = DialogResult.None;
                    }
					if (result == DialogResult.OK)
					{
                        componentChgServ.OnComponentChanged(control, null, null, null);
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
				result = editorForm.ShowDialog();
			}
			// The form is disposed on every path, so callers must not reuse it after this method
			// returns.
			editorForm.Dispose();
			editorForm = null;
            return result == DialogResult.OK;
        }

        public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			this._control = (C1.Web.Wijmo.Controls.C1Carousel.C1Carousel)component;
			// Tells the designer not to build design-time HTML until loading has finished.
			this.SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
            this.SetViewFlags(ViewFlags.TemplateEditing, true);
		}

        public override string GetDesignTimeHtml()
		{
            // Mobile mode skips the base rendering and shows the fixed gray notice instead.
            if (this._control.WijmoControlMode == Base.WijmoControlMode.Mobile)
                return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>",
                    "Design time is not supported in mobile mode.");

			return base.GetDesignTimeHtml();
		}

        // supports preview.
        protected override bool UsePreviewControl
        {
            get
            {
                return true;
            }
        }
		#endregion
    }
}
