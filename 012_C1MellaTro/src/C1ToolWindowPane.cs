using C1.MellaTro.Properties;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.MellaTro
{
    [Guid("4cdce460-924f-48a9-80b8-e62703f258c3")]
    class C1ToolWindowPane : ToolWindowPane
    {
        /// <summary>
        /// Initializes this tool window pane.
        /// </summary>
        public C1ToolWindowPane()
            : base(null)
        {
            // The pane owns one control; it is stored in a static field, so creating the pane
            // again replaces the control used by BindToTaskIfVisible.
            Caption = Resources.ToolWindowTitle;
            BitmapResourceID = 300;
            BitmapIndex = 5;
            control = new ToolWindowControl();
        }

        /// <summary>
        /// Defines default window control.
        /// </summary>
        public override IWin32Window Window
        {
            get
            {
                return control;
            }
        }

        /// <summary>
        /// Binds the tool window control to the given source when the control is visible.
        /// </summary>
        public static void BindToTaskIfVisible(CommandSource source)
        {
            // Binding is skipped while the window is not created or not visible; the control does
            // not receive the source until a later call.
            if (control != null && control.Visible)
            {
                control.Source = source;
                control.OnShow();
            }
        }

        public override void OnToolWindowCreated()
        {
            base.OnToolWindowCreated();
            ((IVsWindowFrame)Frame).SetProperty(-3011, control);
            control.SetToolWindowPane(this);
        }

        /// <summary>
        /// Tool Window Control.
        /// </summary>
        static ToolWindowControl control;
    }
}
