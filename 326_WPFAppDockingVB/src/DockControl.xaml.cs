/*
 * Lets the user snapshot the current layout of DockControl and restore it later through two
 * buttons wired up in the constructor. A save stores its result in the LayoutSettings field and a
 * load reads that field back. Each click reports success, or the exception's message, in an
 * application-modal message box.
 */
using System;
using System.Windows;
using Microsoft.VisualBasic;
using System.Windows.Controls;

namespace WPFAppDockingVB
{
    public partial class DockLayoutView : UserControl
    {
        public DockLayoutView()
        {
            InitializeComponent();
            btnSaveLayout.Click += new RoutedEventHandler(btnSaveLayout_Click);
            btnLoadLayout.Click += new RoutedEventHandler(btnLoadLayout_Click);
        }

        /// <summary>
        /// Held only in memory and replaced on every save, so a load restores the latest snapshot.
        /// </summary>
        private C1.WPF.Docking.C1DockSettings LayoutSettings;

        private void btnSaveLayout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LayoutSettings = DockControl.Save(true);
                Interaction.MsgBox("Layout Saved", Microsoft.VisualBasic.MsgBoxStyle.ApplicationModal);
            }
            catch (Exception ex)
            {
                Interaction.MsgBox(ex.Message, Microsoft.VisualBasic.MsgBoxStyle.ApplicationModal);
            }
        }

        private void btnLoadLayout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If no save has happened yet, LayoutSettings is null, and the resulting
                // exception's message is shown by the catch below.
                DockControl.Load(LayoutSettings.Root, true);
                Interaction.MsgBox("Layout Loaded", Microsoft.VisualBasic.MsgBoxStyle.ApplicationModal);
            }
            catch (Exception ex)
            {
                Interaction.MsgBox(ex.Message, Microsoft.VisualBasic.MsgBoxStyle.ApplicationModal);
            }
        }
    }
}
