/*
 * A list view whose items are laid out by a tile panel that stretches horizontally; everything
 * else comes from C1ListView. The static constructor points the default style lookup at this type.
 * The instance constructor validates the license and then builds the panel. OnApplyTemplate wraps
 * the base template application with the _isLoaded flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using C1.WPF.Core;
using C1.Util.Licensing;
using System.Windows.Controls.Primitives;
using C1.DataCollection;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Tile based implementation of C1ListView. 
    /// All of the features and functionality of C1ListView are available when using C1TileListView.
    /// </summary>
    public class C1TileListView : C1ListView
    {
        /// <summary>
        /// This is set to true only after base.OnApplyTemplate returns, and it is cleared at the
        /// start of every template application.
        /// </summary>
        internal bool _isLoaded;

        static C1TileListView()
        {
            // Without this override, theme lookup would resolve to the C1ListView style instead of
            // the C1TileListView style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TileListView), new FrameworkPropertyMetadata(typeof(C1TileListView)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TileListView"/> class.
        /// </summary>
        public C1TileListView()
        {
            LicenseHelper.Validate(typeof(C1TileListView), this);

            // Panel must be assigned before InitializePanel runs, because the base setup works on
            // whichever panel is current.
            InitializeModel();
        }

        private void InitializeModel()
        {
            Panel = new TileListViewPanel(this)
            {
                HorizontalAlignment = HorizontalAlignment.Stretch
            };

            InitializePanel();
        }

        /// <summary>
        /// Called when template applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Clearing the flag first keeps it false while the base template is being applied,
            // including when the template is re-applied.
            if (this._isLoaded)
                this._isLoaded = false; 

            var err = String.Empty;

            base.OnApplyTemplate();
            this._isLoaded = true;

            if (!String.IsNullOrEmpty(err))
            {
                this._isLoaded = false; 
                if (object.Equals(this.Template, null))
                    return;
                else
                {
                    if (!this.IsDesignTime())
                    {
                        throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1TileListView.\nDetails: {0}",
                           err));
                    }
                }
            }

        }

    }
}
