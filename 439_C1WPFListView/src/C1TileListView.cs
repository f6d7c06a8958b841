using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using C1.Util.Licensing;
using C1.DataCollection;
using C1.CodeGeneration;
using C1.WPF.Core;

namespace C1.WPF.ListView
{
    [C1Control]
    public class C1TileListView : C1ListView, IComponent, IDisposable
    {
        /// <summary>
        /// Returns a tile panel so items are laid out as tiles; the panel gets this control as its
        /// owner.
        /// </summary>
        protected override ListViewPanel GetPanel()
        {
            return new TileListViewPanel(this);
        }

        private bool IsUIInitialized
        {
            get;
            set;
        }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Points the default style key at this type, so its own default style is used rather than
        /// the base list's.
        /// </summary>
        static C1TileListView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TileListView), new FrameworkPropertyMetadata(typeof(C1TileListView)));
        }

        public C1TileListView()
        {
            // The theme is created before license validation and model setup; Dispose releases it
            // and sets it to null.
            this.Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1TileListView), this);
            InitializeModel();
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set only once the template has been applied; Dispose resets it.
            IsUIInitialized = true;
        }

        /// <summary>IsDisposed property, indicates whether the object has been disposed.</summary>
        public bool IsDisposed { get; private set; }

        /// <summary>Gets or sets the <see cref="System.ComponentModel.ISite" /> associated with the control. </summary>
        public ISite Site { get; set; }

        /// <summary>The Disposed event is raised when the component is disposed (when the <see cref="Dispose" /> method is called).</summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Disposed is raised last, after the base and the theme are released. A second call
        /// returns without doing anything.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                return;
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            base.Dispose();
            Theme?.Dispose();
            Theme = null;
            IsDisposed = true;
            Disposed?.Invoke(this, new EventArgs());
        }

        private void InitializeModel()
        {
            InitializePanel();
        }
    }
}
