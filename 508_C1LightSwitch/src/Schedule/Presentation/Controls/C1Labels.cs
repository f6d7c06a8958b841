/*
 * Binds the label storage of a MisaViar scheduler to a LightSwitch collection on the screen. A
 * binding on the control itself raises OnLabelsPropertyChanged. That handler reads entity property
 * names from the first child item and subscribes to the scheduler proxy's ControlAvailable event.
 * When the scheduler becomes available, C1Labels_Loaded maps those names onto LabelStorage, makes
 * the collection its data source and hooks its events. From then on, rows the storage adds or
 * deletes are passed back to the collection through PresentationUtilities.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.Silverlight.Schedule;
using C1.MisaVia;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Presentation.Extensions;

namespace C1.LightSwitch.Schedule.Presentation.Controls
{
    public partial class C1Labels : UserControl, ICollectionContentVisual
    {
        /// <summary>
        /// Registered under the name "LabelsProperty". Its value tracks the data context, so each
        /// data-context change calls OnLabelsPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty LabelsProperty =
            DependencyProperty.Register("LabelsProperty", 
                typeof(IContentItem), typeof(C1Labels), 
                new PropertyMetadata(OnLabelsPropertyChanged));
        /// <summary>
        /// Assigned only in the ControlAvailable handler; null until the scheduler control exists.
        /// </summary>
        private C1.Silverlight.Schedule.MisaViar _scheduler;

        /// <summary>
        /// Entity property names read from the placeholder child item. Any of them may be null, and
        /// a null name is mapped as an empty string.
        /// </summary>
        private string _captionProperty;
        private string _colorProperty;
        private string _textProperty;
        private string _keyProperty;

        public C1Labels()
        {
            this.InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(this.C1Labels_Loaded);
            // A Binding with no path binds to the DataContext itself, which is what ties
            // LabelsProperty to the data context.
            this.SetBinding(C1Labels.LabelsProperty, new System.Windows.Data.Binding());
        }

        void C1Labels_Loaded(object sender, RoutedEventArgs e)
        {
            IContentItem item = (IContentItem)this.DataContext;
            // If the scheduler has not yet raised ControlAvailable, nothing is mapped and this
            // load is skipped; ControlAvailable runs it again.
            if (_scheduler != null)
            {
                // A numeric key is mapped through IndexMapping and IdMapping is cleared; any other
                // key is mapped through IdMapping. Only one of the two carries the key name.
                if (PresentationUtilities.IsNumericKeyProperty(item, _keyProperty))
                {
                    _scheduler.DataStorage.LabelStorage.Mappings.IndexMapping.MappingName = _keyProperty ?? string.Empty;
                    _scheduler.DataStorage.LabelStorage.Mappings.IdMapping.MappingName = string.Empty;
                }
                else
                {
                    _scheduler.DataStorage.LabelStorage.Mappings.IndexMapping.MappingName = string.Empty;
                    _scheduler.DataStorage.LabelStorage.Mappings.IdMapping.MappingName = _keyProperty ?? string.Empty;
                }
                _scheduler.DataStorage.LabelStorage.Mappings.CaptionMapping.MappingName = _captionProperty ?? string.Empty;
                _scheduler.DataStorage.LabelStorage.Mappings.ColorMapping.MappingName = _colorProperty ?? string.Empty;
                _scheduler.DataStorage.LabelStorage.Mappings.TextMapping.MappingName = _textProperty ?? string.Empty;
                // The collection held by the content item becomes the source the storage reads
                // labels from.
                _scheduler.DataStorage.LabelStorage.DataSource = item.Value;
                // These handlers are removed before being added on every Loaded, so a control
                // that loads again stays subscribed only once.
                _scheduler.DataStorage.LabelStorage.ListChanged -= this.LabelStorage_ListChanged;
                _scheduler.DataStorage.LabelStorage.AddingNew -= this.LabelStorage_AddingNew;
                _scheduler.DataStorage.LabelStorage.ListChanged += this.LabelStorage_ListChanged;
                _scheduler.DataStorage.LabelStorage.AddingNew += this.LabelStorage_AddingNew;
            }
        }

        /// <summary>
        /// Rows that the storage adds are created as new entities of the bound collection rather
        /// than by the storage itself.
        /// </summary>
        void LabelStorage_AddingNew(object sender, AddingNewEventArgs e)
        {
            IContentItem item = (IContentItem)this.DataContext;
            e.NewObject = PresentationUtilities.CreateNewObject(item);
        }

        /// <summary>
        /// Only deletions are passed on, and e.NewIndex gives the position of the removed row used
        /// to delete the matching entity. All other change types are ignored.
        /// </summary>
        void LabelStorage_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                IContentItem item = (IContentItem)this.DataContext;
                PresentationUtilities.DeleteObject(item, e.NewIndex);
            }
        }

        static void OnLabelsPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            C1Labels labels = (C1Labels)d;
            IContentItem labelsItem = (IContentItem)labels.DataContext;
            // With no child items, no names are read and no proxy is looked up, so the storage is
            // never mapped.
            if (labelsItem.ChildItems.Any())
            {
                // Only the first child is read. Its property keys share the
                // "C1.LightSwitch.Schedule:C1LabelPlaceholder/" prefix.
                IContentItem rootItem = labelsItem.ChildItems.First();
                labels._captionProperty = (string)rootItem.Properties["C1.LightSwitch.Schedule:C1LabelPlaceholder/CaptionProperty"];
                labels._colorProperty = (string)rootItem.Properties["C1.LightSwitch.Schedule:C1LabelPlaceholder/ColorProperty"];
                labels._textProperty = (string)rootItem.Properties["C1.LightSwitch.Schedule:C1LabelPlaceholder/TextProperty"];
                labels._keyProperty = (string)rootItem.Properties["C1.LightSwitch.Schedule:C1LabelPlaceholder/KeyProperty"];
                labels.FindProxy(labelsItem);
            }
        }

        private void FindProxy(IContentItem content)
        {
            // The scheduler is found by its screen control name "MisaViar". Each call adds one
            // more ControlAvailable handler.
            IContentItemProxy proxy = content.Screen.FindControl("MisaViar");
            proxy.ControlAvailable += (sender, e) =>
            {
                this._scheduler = e.Control as C1.Silverlight.Schedule.MisaViar;
                // Runs the mapping with null event arguments; the Loaded handler reads neither
                // sender nor e.
                this.C1Labels_Loaded(this, null);
            };
        }

        /// <summary>
        /// Control returns this instance for LightSwitch to host. Show and ShowItem are left empty.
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
