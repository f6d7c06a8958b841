using C1.CodeGeneration;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using C1.Util.Licensing;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents complex (multi-part) icon.
    /// </summary>
    [System.Windows.Markup.ContentProperty("Icons")]
    [C1Control]
    public class C1CompositeIcon : C1Icon, INotifyPropertyChanged, IComponent, IDisposable
    {
        /// <summary>
        /// Template Grid that hosts the child icons; it is null until a template containing "Root"
        /// is applied.
        /// </summary>
        private Grid _root;

        #region Properties

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #endregion Properties

        #region Ctor

        /// <summary>
        /// This is the content property, so icons declared inside the element land here. Every
        /// change rebuilds the children of the root.
        /// </summary>
        public ObservableCollection<C1Icon> Icons { get; } = new ObservableCollection<C1Icon>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CompositeIcon" /> class.
        /// </summary>
        static C1CompositeIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1CompositeIcon), new FrameworkPropertyMetadata(typeof(C1CompositeIcon)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CompositeIcon"/> class.
        /// </summary>
        public C1CompositeIcon()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1CompositeIcon), this);
            this.InitializeModel();
        }

        public override void OnApplyTemplate()
        {
            if (this.IsUIInitialized)
                this.FinalizeUI();

            base.OnApplyTemplate();

            this.IsUIInitialized = true;
            this.InitializeUI();
        }

        #endregion Ctor

        #region Loaded event

        #endregion Loaded event

        /// <summary>
        /// Child icons are cloned one by one, and null entries stay null. Besides the children,
        /// only Foreground and Background are copied.
        /// </summary>
        public C1CompositeIcon Clone()
        {
            var icon = new C1CompositeIcon();
            foreach (var i in Icons)
            {
                icon.Icons.Add(i?.Clone());
            }

            icon.Foreground = Foreground;
            icon.Background = Background;

            return icon;
        }

        #region Methods

        /// <summary>
        /// Gets a value indicating whether this instance is disposed. 
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the item container associated with this instance.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// The event that is raised when this instance is disposed. 
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler Disposed;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources. 
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
                this.IsUIInitialized = false;
            }

            this.Theme?.Dispose();
            this.Theme = null;

            this.Disposed?.Invoke(this, new EventArgs());
        }

        #endregion Methods

        #region Implementation
        private void InitializeModel()
        {
            this.Icons.CollectionChanged += this.OnIconsCollectionChanged;
        }

        /// <summary>
        /// Any change, whether add, remove, move or reset, triggers a full rebuild rather than an
        /// incremental update.
        /// </summary>
        private void OnIconsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.ResetIcons();
        }

        /// <summary>
        /// Children are cleared and re-added in collection order, so later icons draw on top in the
        /// Grid. Before a template is applied this does nothing, and InitializeUI fills the root
        /// later.
        /// </summary>
        private void ResetIcons()
        {
            if (this._root != null)
            {
                _root.ClearChildren();

                foreach (var icon in Icons)
                {
                    _root.AddChild(icon);
                }
            }
        }

        private void InitializeUI()
        {
            // If the template has no Grid named "Root", the icons are never displayed.
            this._root = this.GetTemplateChild("Root") as Grid;
            this.ResetIcons();
        }

        /// <summary>
        /// Detaches the icons from the old root before a new template or disposal, so they can be
        /// added to the next root.
        /// </summary>
        private void FinalizeUI()
        {
            if (this._root != null)
                _root.ClearChildren();
        }

#endregion Implementation

        protected override C1Icon CloneOverride()
        {
            return Clone();
        }
    }
}
