/*
 * Provides design-time support for the tooltip control: the designer shows a fixed placeholder box
 * with the control's ID, turns off resizing, and adds a smart-tag action. The action list forwards
 * that action to EditTargetControls. EditTargetControls snapshots the TargetControls list and
 * opens the editor form through ShowControlEditorForm. When the site is available, the dialog runs
 * inside a designer transaction. If the dialog does not end with OK, the snapshot is written back
 * into TargetControls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Web.UI.Design;
using System.Windows.Forms.Design;
using System.Web.UI;
using C1.Web.UI.Controls.C1ToolTip;
using C1.Web.UI.Design.Localization;
using System.Windows.Forms;

namespace C1.Web.UI.Design
{
    public class C1ToolTipDesigner : System.Web.UI.Design.ControlDesigner
    {
        /// <summary>
        /// Set in Initialize from the designed component; stays null until then, which
        /// GetDesignTimeHtml checks for.
        /// </summary>
        private C1.Web.UI.Controls.C1ToolTip.C1ToolTip _control;

        #region ** Designer

        /// <summary>
        /// Initializes the designer with the specified <paramref name="component"/>
        /// </summary>
        /// <param name="component">The control being designed</param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // A direct cast, so a component of any other type throws here instead of leaving
            // _control null.
            _control = (C1ToolTip)component;

            SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        /// <summary>
        /// GetDesignTimeHtml
        /// </summary>
        /// <returns></returns>
        public override string GetDesignTimeHtml()
        {
            if (_control != null)
            {
                C1ToolTip ttip = _control;
                // Renders a 200x25 pixel placeholder rather than the real tooltip; for an ID of
                // "tip1" the box reads "C1ToolTip - tip1".
                string html = String.Format("<div style=\"color:black;background-color:silver;font-size:10pt;width:200px;height:25px;text-align:center;padding-top:5px;\"><b>C1ToolTip</b> - {0}</div>", ttip.ID);
                return html;
            }
            else
            {
                return base.GetDesignTimeHtml();
            }
        }


        /// <summary>
        /// Gets a collection of DesignerActionList objects for the control designer.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                DesignerActionListCollection actionLists = new DesignerActionListCollection();
                // Base actions are added first, so the tooltip's own action follows them in the
                // collection.
                actionLists.AddRange(base.ActionLists);
                actionLists.Add(new C1ToolTipActionList(this));
                return actionLists;
            }
        }



        /// <summary>
        /// Gets a value indicating whether the control can be resized in the designer.
        /// </summary>
        public override bool AllowResize
        {
            get
            {
                // The placeholder has a fixed size, so resize handles would have no effect on the
                // markup.
                return false;
            }
        }

        /// <summary>
        /// Returns a new list holding the current target entries in order; for any other object
        /// type it returns an empty list.
        /// </summary>
        private List<C1ToolTipTargetControl> SaveOriginalControlData(object control)
        {
            List<C1ToolTipTargetControl> originalData = new List<C1ToolTipTargetControl>();
            if (control is C1ToolTip)
            {
                foreach (C1ToolTipTargetControl t in ((C1ToolTip)control).TargetControls)
                {
                    originalData.Add(t);
                }
            }
            return originalData;
        }

        private void RestoreOriginalData(object control, List<C1ToolTipTargetControl> originalData)
        {
            // Clears the list before re-adding, so the saved entries replace whatever the dialog
            // added or removed.
            if (control is C1ToolTip)
            {
                ((C1ToolTip)control).TargetControls.Clear();
                foreach (C1ToolTipTargetControl te in originalData)
                {
                    ((C1ToolTip)control).TargetControls.Add(te);
                }
            }
        }

        private void ClearOriginalData(List<C1ToolTipTargetControl> originalData)
        {
            originalData.Clear();
        }

        /// <summary>
        /// Edit target control list through user interface editor.
        /// </summary>
        /// <returns>
        /// boolean value indicates that if target control list have been
        /// changed.
        /// </returns>
        internal bool EditTargetControls()
        {
            bool changed = false;
            // The snapshot must be taken before the form is built, since the form edits
            // TargetControls directly.
            List<C1ToolTipTargetControl> originalData = SaveOriginalControlData(_control);
            C1ToolTipDesignerForm ttform = new C1ToolTipDesignerForm(_control);
            changed = this.ShowControlEditorForm(_control, ttform);
            if (!changed)
            {
                // A cancelled dialog or a missing UI service leads here and puts the saved entries
                // back.
                RestoreOriginalData(_control, originalData);
            }
            ClearOriginalData(originalData);
            return changed;
        }

        private bool ShowControlEditorForm(object control, Form editorForm)
        {
            DialogResult result;
            IServiceProvider sp = ((IComponent)control).Site;
            // Without a site there is no designer host, so the dialog is shown directly and no
            // transaction or change notification is raised.
            if (sp != null)
            {
                IDesignerHost dh = (IDesignerHost)sp.GetService(typeof(IDesignerHost));
                // Groups the edit into one named designer transaction, so a committed edit can be
                // undone as a single step.
                DesignerTransaction trans = dh.CreateTransaction(C1Localizer.GetString("C1ToolTip.EditControl"));
                try
                {
                    IUIService ds = (IUIService)sp.GetService(typeof(IUIService));
                    IComponentChangeService cs = (IComponentChangeService)sp.GetService(typeof(IComponentChangeService));
                    if (ds != null)
                    {
                        // Raises the changing notification before the dialog opens, so the
                        // designer sees the state as it was before the edit.
                        cs.OnComponentChanging(control, null);
                        result = ds.ShowDialog(editorForm);
                    }
                    else
                    {
                        // With no UI service the dialog is never shown, and the result of None
                        // makes the transaction cancel.
                        result = DialogResult.None;
                    }
                    if (result == DialogResult.OK)
                    {
                        // Only an OK result reports the change and commits; any other result
                        // cancels the transaction.
                        cs.OnComponentChanged(control, null, null, null);
                        trans.Commit();
                    }
                    else
                    {
                        trans.Cancel();
                    }
                }
                finally
                {
                    ((IDisposable)trans).Dispose();
                }
            }
            else
            {
                result = editorForm.ShowDialog();
            }
            // The form is disposed on every path, so each call to EditTargetControls needs a new
            // form.
            editorForm.Dispose();
            editorForm = null;
            return (result == DialogResult.OK);

        }
        #endregion
    }

    #region ** custom action list
    internal class C1ToolTipActionList : BaseDesignerActionList
    {
        private C1ToolTipDesigner _parent;

        public C1ToolTipActionList(C1ToolTipDesigner parent)
            : base(parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// The smart-tag item calls this method by its name string, so renaming it breaks the
        /// action; the changed flag is discarded.
        /// </summary>
        internal void EditTargetControls()
        {
            _parent.EditTargetControls();
        }

        /// <summary>
        /// Returns the collection of DesignerActionItem objects contained in the list.
        /// </summary>
        /// <returns>A DesignerActionItemCollection containing the items in the list.</returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // The final true argument also offers the action as a designer verb, for example in
            // the control's context menu.
            DesignerActionItemCollection actionItems = new DesignerActionItemCollection();

            // Edit target controls.
            actionItems.Add(new DesignerActionMethodItem(this,
                "EditTargetControls",
                C1Localizer.GetString("C1ToolTip.SmartTag.EditTargetControls"),
                "",
                C1Localizer.GetString("C1ToolTip.SmartTag.EditTargetControlsDescription"),
                true));

            // Add shared actions.
            base.AddBaseSortedActionItems(actionItems);

            return actionItems;
        }
    }
    #endregion
}
