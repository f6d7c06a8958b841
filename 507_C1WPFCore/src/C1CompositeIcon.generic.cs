using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using C1.Util.Licensing;
using System.Collections.Specialized;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a control that displays an icon. The icon is a composite of other icon
    /// elements. The composition is a vertical stack of icons thanks to a <see cref="Grid"/>.
    /// </summary>
    [ContentProperty(nameof(Icons))]
    [C1Control]
    public partial class C1CompositeIcon : C1Icon, INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The "Root" grid of the current template. It is null before the template is applied, or
        /// when the template has no Grid with that name; in either case Icons changes are not
        /// displayed.
        /// </summary>
        private Grid _root;

        static C1CompositeIcon()
        {
            // Style lookup uses the default style keyed by this type rather than by the base
            // class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1CompositeIcon), new FrameworkPropertyMetadata(typeof(C1CompositeIcon)));
        }

        /// <summary>
        /// The composite parts of the icon.
        /// </summary>
        public ObservableCollection<C1Icon> Icons { get; } = new ObservableCollection<C1Icon>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CompositeIcon"/> class.
        /// </summary>
        public C1CompositeIcon()
        {
            LicenseHelper.Validate(typeof(C1CompositeIcon), this);
            InitializeModel();
        }

        /// <summary>
        /// Raises when the property value changes.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnIconsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change, even a single add, rebuilds the whole child list rather than applying
            // the delta.
            ResetIcons();
        }

        private void ResetIcons()
        {
            // Icons added before the template exists are placed later by InitializeUI.
            if (_root != null)
            {
                // Clearing first keeps the grid's children in the same order as Icons, with no
                // duplicates.
                _root.ClearChildren();
                foreach (C1Icon icon in Icons)
                {
                    _root.AddChild(icon);
                }
            }
        }

        /// <summary>
        /// Returns the typed copy, so C1Icon.Clone on a composite yields a composite.
        /// </summary>
        protected override C1Icon CloneOverride()
        {
            return Clone();
        }

        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The template can be applied again. The old root is cleared first, because a WPF
            // element can only have one parent; the icons must leave the previous grid before
            // joining the new one.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();
            IsUIInitialized = true;

            InitializeUI();
        }

        /// <summary>
        /// Releases all resources used by the <see cref="C1CompositeIcon" />.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        /// release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // With disposing false, the grid children are left untouched.
                if (disposing && IsUIInitialized)
                {
                    FinalizeUI();
                    IsUIInitialized = false;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        private void InitializeModel()
        {
            // Subscribed in the constructor so that changes made before the template exists are
            // still tracked; ResetIcons ignores them until a root exists.
            Icons.CollectionChanged += OnIconsCollectionChanged;
        }

        /// <summary>
        /// Initializes the UI.
        /// </summary>
        private void InitializeUI()
        {
            // The template must supply a Grid named "Root". Otherwise _root stays null and no
            // icons are shown.
            _root = GetTemplateChild("Root") as Grid;
            // Add the icons inside the composite (view)
            ResetIcons();
        }

        /// <summary>
        /// Finalizes the UI.
        /// </summary>
        private void FinalizeUI()
        {
            // Remove the icons from the composite (view)
            if (_root != null)
            {
                _root.ClearChildren();
            }
        }
    }
}
