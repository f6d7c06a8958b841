using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents control that hosts all windows inside a docking layout when Show
    /// method was called (and <see cref="C1.WPF.Docking.C1DockingTabHeaderItem.TabVisibility"/>==<b>Visible</b>).
    /// </summary>
    [TemplateVisualState(Name = "Tab", GroupName = "ContentTypeStates")]
    [TemplateVisualState(Name = "Group", GroupName = "ContentTypeStates")]
    public class C1DockWindow : C1Window, IWindow
    {
        /// <summary>
        /// Holds the last value set through IWindow.ContentType, so the visual state can be
        /// reapplied once a template exists; it starts as the enum default.
        /// </summary>
        ContentType contentType;

        #region IWindow Members

        /// <summary>
        /// Write-only: the docking layout pushes the content kind in, and the visual state is
        /// updated at once.
        /// </summary>
        ContentType IWindow.ContentType
        {
            set
            {
                contentType = value;

                // Going to a state before the template is applied has no effect, so
                // OnAfterApplyTemplate repeats this call.
                UpdateContentTypeStates();
            }
        }

        /// <summary>
        /// Reapplies the stored content type once the template is in place, so a value set earlier
        /// still reaches the visual tree.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            UpdateContentTypeStates();
        }

        void UpdateContentTypeStates()
        {
            // Values other than Tab and Group leave the current visual state as it is.
            switch (contentType)
            {
                case ContentType.Tab:
                    // Transitions are off, so switching between tabbed and grouped looks is
                    // instant.
                    VisualStateManager.GoToState(this, "Tab", false);
                    break;
                case ContentType.Group:
                    VisualStateManager.GoToState(this, "Group", false);
                    break;
            }
        }

        ContentControl IWindow.AsControl
        {
            get { return this; }
        }

        DockAdapter IWindow.Adapter { get; set; }

        System.Windows.DependencyProperty IWindow.WidthProperty
        {
            get { return C1DockWindow.WidthProperty; }
        }

        System.Windows.DependencyProperty IWindow.HeightProperty
        {
            get { return C1DockWindow.HeightProperty; }
        }
        #endregion

        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the C1DockWindow class.
        /// </summary>
        public C1DockWindow()
        {
            DefaultStyleKey = typeof(C1DockWindow);
        }
        #endregion

        #region ** methods
        /// <summary>
        /// Called when template is applyed.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Nothing here adds to this string, so the error branch below is never taken and
            // OnAfterApplyTemplate always runs.
            string errors = string.Empty;
            base.OnApplyTemplate();

            if (!string.IsNullOrEmpty(errors))
            {
                if (Template == null)
                    return;

                // In the designer a broken template is tolerated; at run time it throws.
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1DockWindow.\nDetails: {0}",
                        new object[] { errors }));
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Gets or sets the distance between the left edge of the window and the left edge of the work area.
        /// </summary>
        double IWindow.Left
        {
            get { return Left; }
            set { Left = value; }
        }

        /// <summary>
        /// Gets or sets the distance between the top edge of the window and the top edge of the work area.
        /// </summary>
        double IWindow.Top
        {
            get { return Top; }
            set { Top = value; }
        }

        /// <summary>
        /// Opens a window and returns without waiting for the newly opened window to close.
        /// </summary>
        void IWindow.Show()
        {
            Show();
        }

        /// <summary>
        /// Immediately hides this window.
        /// </summary>
        void IWindow.Hide()
        {
            Hide();
        }

        /// <summary>
        /// Manually closes a Window.
        /// </summary>
        void IWindow.Close()
        {
            Close();
        }

        /// <summary>
        /// Indicates that the child window is about to be closed.
        /// </summary>
        event System.ComponentModel.CancelEventHandler IWindow.Closing
        {
            add { Closing += value; }
            remove { Closing -= value; }
        }
        #endregion
    }
}
