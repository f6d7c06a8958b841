using C1.CodeGeneration;
using C1.WPF.Core;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Represents control that display items in columns.
    /// </summary>
    [C1Control]
    public class C1TileListView : C1ListView
    {
        /// <summary>
        /// Gets the panel that arranges the items of the control.
        /// </summary>
        /// <returns>The panel used to lay out the items.</returns>
        protected override ListViewPanel GetPanel()
        {
            // Returns a new TileListViewPanel tied to this control on every call; that panel is
            // what lays the items out in columns.
            return new TileListViewPanel(this);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the UI is initialized.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Static constructor for initializing the class.
        /// </summary>
        static C1TileListView()
        {
            // Without this override WPF would resolve the base class default style, and the tile
            // template would never be applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TileListView), new FrameworkPropertyMetadata(typeof(C1TileListView)));
        }

        /// <summary>
        /// Create a <see cref="C1TileListView"/> object.
        /// </summary>
        public C1TileListView()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1TileListView), this);

            InitializeModel();
        }

        /// <summary>
        /// Called when a tempate is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set only after the base template is applied. Dispose resets it once, and only when
            // disposing managed resources.
            IsUIInitialized = true;
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">True if disposing managed's resource else false.</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the new instance.
        /// </summary>
        private void InitializeModel()
        {
            InitializePanel();
        }
    }
}
