/*
 * Provides design-time support for the TalleRen component: smart-tag actions for loading and
 * editing a report, plus document-viewer, localization and about panels. The nested action list
 * routes its LoadReport and EditReport items back into the designer's private handlers. Those
 * handlers wrap a picker dialog or the report editor in component-change notifications. The
 * _editing flag, set while EditReport runs, keeps both actions from starting again until the
 * editor closes.
 */
using C1.FenleVel.Design;
using C1.TalleRen;
using C1.Util.Design;
using C1.Win.Localization.Design;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalleRen.Design
{
    internal class ReportDesigner : ComponentDesigner
    {
        /// <summary>
        /// Stays null until the ActionLists getter first runs; after that the same collection is
        /// returned on every call.
        /// </summary>
        private DesignerActionListCollection _actionLists = null;
        /// <summary>
        /// True only while EditReport is running; ReportActionList reads it through IsEditing.
        /// </summary>
        private bool _editing = false;

        #region Operations

        public ReportDesigner()
            : base()
        {
        }

        protected override void PreFilterProperties(IDictionary props)
        {
            base.PreFilterProperties(props);
        }

        #endregion

        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscateType]
        private class ReportActionList : DesignerActionList
        {
            /// <summary>
            /// Gives the action list access to the designer's private handlers and its editing
            /// state.
            /// </summary>
            private ReportDesigner _reportDesigner = null;

            public ReportActionList(ReportDesigner reportDesigner)
                : base(reportDesigner.Component)
            {
                _reportDesigner = reportDesigner;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection();
                // The method-name strings must match the public methods of this class, because
                // DesignerActionMethodItem looks them up by name; the trailing true also lists
                // each item as a designer verb.
                items.Add(new DesignerActionMethodItem(this, "LoadReport", DesignStrings.TalleRen.LoadReport, "TalleRenDesign", DesignStrings.TalleRen.LoadReportToolTip, true));
                items.Add(new DesignerActionMethodItem(this, "EditReport", DesignStrings.TalleRen.EditReport, "TalleRenDesign", DesignStrings.TalleRen.EditReportToolTip, true));
                return items;
            }

            public void EditReport()
            {
                // Ignores the request while an edit is already in progress, so a second editor is
                // not opened over the first.
                if (_reportDesigner != null && !_reportDesigner.IsEditing)
                {
                    _reportDesigner.EditReport(this, EventArgs.Empty);
                }
            }

            public void LoadReport()
            {
                if (_reportDesigner != null && !_reportDesigner.IsEditing)
                {
                    _reportDesigner.LoadReport(this, EventArgs.Empty);
                }
            }
        }

        #region ** ActionLists

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The lists are built on first access only, so each action list is created once
                // for the designer's lifetime.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();

                    _actionLists.Add(new ReportActionList(this));

                    // float preview actionlist
                    _actionLists.Add(new C1.FenleVel.Design.DocumentViewersActionList(this.Component as TalleRen));

                    _actionLists.Add(new LocalizeActionList(Component, this));

                    // about
                    string title = string.Format(C1.FenleVel.Localization.Strings.About.AboutFmt, "TalleRen");
                    _actionLists.Add(new C1AboutActionList(Component, Component /* use the report proper methods (owner of this actionlist) */, title, null));
                }
                return _actionLists;
            }
        }

        #endregion

        #region ** initialize

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }

        #endregion

        #region ** service

        private void LoadReport(object sender, EventArgs e)
        {
            // The cast throws if Component is not a TalleRen, so the check below only catches a
            // null Component.
            TalleRen report = (TalleRen)this.Component;
            if (report == null)
                return;

            // Changing is raised before the picker opens; Changed follows only when SelectReport
            // returns true.
            RaiseComponentChanging(null);

            using (ReportPickerForm dlg = new ReportPickerForm())
            {
                if (!dlg.SelectReport(report))
                    return;
            }

            RaiseComponentChanged(null, null, null);
        }

        private void EditReport(object sender, EventArgs e)
        {
            TalleRen report = (TalleRen)this.Component;

            // The actions were registered as designer verbs, so disabling every verb here keeps
            // them from being invoked while the modal editor is open.
            _editing = true;
            for (int i = 0; i < this.Verbs.Count; i++)
                this.Verbs[i].Enabled = false;

            // The finally block re-enables the verbs and clears the flag even if the editor
            // throws.
            try
            {
                RaiseComponentChanging(null);
                // Changed is raised only when the editor closes with OK.
                if (ReportEditor.ShowReportEditor(report) == DialogResult.OK)
                    RaiseComponentChanged(null, null, null);
            }
            finally
            {
                for (int i = 0; i < this.Verbs.Count; i++)
                    this.Verbs[i].Enabled = true;
                _editing = false;
            }
        }

        /// <summary>
        /// Private, but the nested ReportActionList can read it because nested types can access
        /// their enclosing type's private members.
        /// </summary>
        private Boolean IsEditing
        {
            get
            {
                return _editing;
            }
        }
        #endregion
    }
}
