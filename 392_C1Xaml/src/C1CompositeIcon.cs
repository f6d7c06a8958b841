using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;

namespace C1.Xaml
{
    /// <summary>
    /// An icon that actually draws graphics assembled from basic shapes (path, circle, rect, etc)
    /// </summary>
    [ContentProperty(Name = "Icons")]
    public class C1CompositeIcon : C1Icon
    {
        /// <summary>
        /// Indicates the icons in this composite icon.
        /// </summary>
        public ObservableCollection<C1Icon> Icons { get; } = new ObservableCollection<C1Icon>();
        Grid _root;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CompositeIcon"/>.
        /// </summary>
        public C1CompositeIcon() : base()
        {
            Initialize();
        }

        void Initialize()
        {
            // Any change to Icons rebuilds all children from scratch.
            Icons.CollectionChanged += this.OnIconsCollectionChanged;
            DefaultStyleKey = typeof(C1CompositeIcon);
        }

        protected override void InitializeUI()
        {
            base.InitializeUI();
            // With no "Root" Grid in the template, the icons are held but not shown.
            _root = GetTemplateChild("Root") as Grid;
            ResetIcons();
        }

        void OnIconsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ResetIcons();
        }

        void ResetIcons()
        {
            if (_root != null)
            {
                // Clearing first keeps the children in Icons order. A XAML element can have only
                // one parent, so an icon placed elsewhere fails on Add.
                _root.Children.Clear();
                foreach (var icon in Icons)
                {
                    _root.Children.Add(icon);
                }
            }
        }
    }
}
