/*
 * Adds an Edit report and an About entry to the designer's context menu. Both actions take the
 * primary selection's current value and act only when it is a BeldaTorViewer: editing goes through
 * VisualStudioDesignerHelper.LaunchEditor, and About calls the viewer's ShowAboutBox.
 * ProvideAttributeTable attaches this provider to DocumentViewer.
 */
using C1.WPF.TalleRen.Design;
using C1.WPF.Design;
using Microsoft.Windows.Design.Interaction;
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.TalleRen.VisualStudio.Design
{
    internal class C1CustomContextMenuProvider : PrimarySelectionContextMenuProvider
    {

        MenuAction _editReport;
        MenuAction _showAboutBox;


        public C1CustomContextMenuProvider()
        {
            // The group has no drop-down, so its two actions appear directly in the context menu
            // rather than in a submenu.
            MenuGroup input_group = new MenuGroup("TalleRenGroup");
            input_group.HasDropDown = false;

            _editReport = new MenuAction(DesignStrings.EditReport);
            _editReport.ImageUri = new Uri("pack://application:,,,/C1.WPF.TalleRen.VisualStudio.Design;component/Images/LaunchEditor.png", UriKind.Absolute);
            _editReport.Checkable = false;
            _editReport.Execute += _editReport_Execute;

            _showAboutBox = new MenuAction(DesignStrings.About);
            _showAboutBox.ImageUri = new Uri("pack://application:,,,/C1.WPF.TalleRen.VisualStudio.Design;component/Images/About.png", UriKind.Absolute);
            _showAboutBox.Checkable = false;
            _showAboutBox.Execute += _showAboutBox_Execute;

            input_group.Items.Add(_editReport);
            input_group.Items.Add(_showAboutBox);

            // add group to collection
            Items.Add(input_group);

            UpdateItemStatus += C1CustomContextMenuProvider_UpdateItemStatus;
        }

        /// <summary>
        /// Returns null both when the selection is not a BeldaTorViewer and when reading its
        /// current value throws, so the caller needs only a null check.
        /// </summary>
        private BeldaTorViewer _getViewer(MenuActionEventArgs e)
        {
            try
            {
                return e.Selection.PrimarySelection.GetCurrentValue() as BeldaTorViewer;
            }
            catch
            { return null; }
        }
        private void _editReport_Execute(object sender, MenuActionEventArgs e)
        {
            var viewer = _getViewer(e);
            if (viewer != null)
            {
                var helper = new VisualStudioDesignerHelper(viewer);
                helper.LaunchEditor();
            }
        }
        private void _showAboutBox_Execute(object sender, MenuActionEventArgs e)
        {
            var viewer = e.Selection.PrimarySelection.GetCurrentValue() as BeldaTorViewer;
            if (viewer != null)
            {
                viewer.ShowAboutBox();
            }
        }
        /// <summary>
        /// Re-enables and unchecks both actions on every status refresh, whatever control is
        /// selected.
        /// </summary>
        private void C1CustomContextMenuProvider_UpdateItemStatus(object sender, MenuActionEventArgs e)
        {
            _editReport.Checked = false;
            _editReport.Enabled = true;
            _showAboutBox.Checked = false;
            _showAboutBox.Enabled = true;
        }
    }
}
