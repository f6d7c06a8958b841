/*
 * Binds the status storage of a MisaViar scheduler to a LightSwitch collection on the screen. A
 * binding on the control itself raises OnStatusPropertyChanged, which reads entity property names
 * from the first child item and waits for the scheduler proxy's ControlAvailable event. When that
 * event fires, C1Status_Loaded maps the names onto StatusStorage, makes the collection its data
 * source and hooks its events. Rows the storage adds or deletes are then applied to the collection
 * through PresentationUtilities.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.MisaVia;
using C1.Silverlight.Schedule;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Presentation.Extensions;

namespace C1.LightSwitch.Schedule.Presentation.Controls
{
    public partial class C1Status : UserControl, ICollectionContentVisual
    {
        /// <summary>
        /// Null until ControlAvailable supplies the scheduler control.
        /// </summary>
        private C1.Silverlight.Schedule.MisaViar _scheduler;

        /// <summary>
        /// Names read from the placeholder child item. A null name is mapped as an empty string.
        /// </summary>
        private string _captionProperty;
        private string _colorProperty;
        private string _textProperty;
        private string _keyProperty;

        /// <summary>
        /// Registered as "StatusProperty". Because it is bound to the data context, each
        /// data-context change calls OnStatusPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register("StatusProperty",
                typeof(IContentItem), typeof(C1Status),
                new PropertyMetadata(OnStatusPropertyChanged));

        public C1Status()
        {
            this.InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(this.C1Status_Loaded);
            // A path-less Binding targets the DataContext object itself.
            this.SetBinding(C1Status.StatusProperty, new System.Windows.Data.Binding());
        }

        void C1Status_Loaded(object sender, RoutedEventArgs e)
        {
            IContentItem item = (IContentItem)this.DataContext;
            // If ControlAvailable has not fired yet, _scheduler is null and nothing is mapped until
            // it fires and runs this again.
            if (_scheduler != null)
            {
                // Numeric keys use IndexMapping and clear IdMapping; other keys use IdMapping. The
                // key name is never set on both.
                if (PresentationUtilities.IsNumericKeyProperty(item, _keyProperty))
                {
                    _scheduler.DataStorage.StatusStorage.Mappings.IndexMapping.MappingName = _keyProperty ?? string.Empty;
                    _scheduler.DataStorage.StatusStorage.Mappings.IdMapping.MappingName = string.Empty;
                }
                else
                {
                    _scheduler.DataStorage.StatusStorage.Mappings.IndexMapping.MappingName = string.Empty;
                    _scheduler.DataStorage.StatusStorage.Mappings.IdMapping.MappingName = _keyProperty ?? string.Empty;
                }
                _scheduler.DataStorage.StatusStorage.Mappings.CaptionMapping.MappingName = _captionProperty ?? string.Empty;
                _scheduler.DataStorage.StatusStorage.Mappings.ColorMapping.MappingName = _colorProperty ?? string.Empty;
                _scheduler.DataStorage.StatusStorage.Mappings.TextMapping.MappingName = _textProperty ?? string.Empty;
                // The content item's collection becomes the status source.
                _scheduler.DataStorage.StatusStorage.DataSource = item.Value;
                // These handlers are attached on every Loaded, so any earlier subscription is
                // removed first to avoid duplicates.
                _scheduler.DataStorage.StatusStorage.ListChanged -= this.StatusStorage_ListChanged;
                _scheduler.DataStorage.StatusStorage.AddingNew -= this.StatusStorage_AddingNew;
                _scheduler.DataStorage.StatusStorage.ListChanged += this.StatusStorage_ListChanged;
                _scheduler.DataStorage.StatusStorage.AddingNew += this.StatusStorage_AddingNew;
            }
        }

        /// <summary>
        /// New status rows are created as entities of the bound collection.
        /// </summary>
        void StatusStorage_AddingNew(object sender, AddingNewEventArgs e)
        {
            IContentItem item = (IContentItem)this.DataContext;
            e.NewObject = PresentationUtilities.CreateNewObject(item);
        }

        /// <summary>
        /// Only ItemDeleted is handled, using e.NewIndex as the removed row's position. Other
        /// change types leave the collection alone.
        /// </summary>
        void StatusStorage_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                IContentItem item = (IContentItem)this.DataContext;
                PresentationUtilities.DeleteObject(item, e.NewIndex);
            }
        }

        static void OnStatusPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            C1Status status = (C1Status)d;
            IContentItem statusItem = (IContentItem)status.DataContext;
            // An item with no children leaves every name null and never looks up the scheduler.
            if (statusItem.ChildItems.Any())
            {
                // Only the first child's properties are read. The keys use the
                // "C1.LightSwitch.Schedule:C1StatusPlaceholder/" prefix.
                IContentItem rootItem = statusItem.ChildItems.First();
                status._captionProperty = (string)rootItem.Properties["C1.LightSwitch.Schedule:C1StatusPlaceholder/CaptionProperty"];
                status._colorProperty = (string)rootItem.Properties["C1.LightSwitch.Schedule:C1StatusPlaceholder/ColorProperty"];
                status._textProperty = (string)rootItem.Properties["C1.LightSwitch.Schedule:C1StatusPlaceholder/TextProperty"];
                status._keyProperty = (string)rootItem.Properties["C1.LightSwitch.Schedule:C1StatusPlaceholder/KeyProperty"];
                status.FindProxy(statusItem);
            }
        }

        private void FindProxy(IContentItem content)
        {
            // The scheduler control is looked up by the name "MisaViar". Each call attaches one
            // more ControlAvailable handler.
            IContentItemProxy proxy = content.Screen.FindControl("MisaViar");
            proxy.ControlAvailable += (sender, e) =>
            {
                this._scheduler = e.Control as C1.Silverlight.Schedule.MisaViar;
                // Reapplies the mapping; the Loaded handler ignores both arguments, so null is
                // accepted.
                this.C1Status_Loaded(this, null);
            };
        }

        /// <summary>
        /// Control exposes this instance to LightSwitch. Show and ShowItem do nothing.
        /// </summary>
        public object Control
        {
            get
            {
                return this;
            }
        }

        public void Show()
        {
        }

        public void ShowItem(object value)
        {
        }
    }
}
