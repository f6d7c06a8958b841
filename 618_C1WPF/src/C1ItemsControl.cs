using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using C1.Util.Licensing;
using System.Windows.Controls.Primitives;

namespace C1.WPF
{
    /// <summary>
    ///  Represents a control that displays items.
    /// </summary>
    [LicenseProvider()]
    [StyleTypedProperty(Property = "ItemStyle", StyleTargetType = typeof(ContentControl))]
    public class C1ItemsControl : System.Windows.Controls.ItemsControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ItemsControl"/> class.
        /// </summary>
        public C1ItemsControl()
        {
            SetCustomDefaultValues();
        }

        static C1ItemsControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ItemsControl),
                new FrameworkPropertyMetadata(typeof(C1ItemsControl)));
        }

        /// <summary>
        /// Identifies the <see cref="ItemStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemStyleProperty = DependencyProperty.Register(
            "ItemStyle",
            typeof(Style),
            typeof(C1ItemsControl),
            null);

        /// <summary>
        /// Identifies the <see cref="ItemTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate",
            typeof(DataTemplate),
            typeof(C1ItemsControl),
            new PropertyMetadata((d, e) =>
            {
                // Containers already generated take the new template, as with the base ItemTemplate.
                var c = (C1ItemsControl)d;
                if (c.ItemTemplateSelector == null)
                {
                    for (int i = 0; i < c.Items.Count; i++)
                    {
                        if (c.ItemContainerGenerator.ContainerFromIndex(i) is ContentControl container && container != c.Items[i])
                        {
                            container.ContentTemplate = c.ItemTemplate;
                        }
                    }
                }
            }));

        private void SetCustomDefaultValues()
        {
            LicenseHelper.License(typeof(C1ItemsControl), this);
        }

        /// <summary>
        /// When overridden in a derived class, returns class-specific <see cref="DependencyObject" /> item that is used to display the contents of an item.
        /// </summary>
        /// <returns>
        /// A new container <see cref="DependencyObject" /> item used to display an item.
        /// </returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            ContentControl container = new ContentControl();
            // The style is bound to ItemStyle, so changing ItemStyle restyles containers that
            // already exist.
            container.SetBinding(FrameworkElement.StyleProperty,
                Extensions.From<C1ItemsControl>(new Binding(), this, x => x.ItemStyle, null));
            return container;
        }

        /// <summary>
        /// ItemsControl.PrepareContainerForItemOverride(DependencyObject,object && PrepareContainer...
        /// prepare the specified element to display the specified item.
        /// This method is called to set the various templates (data template, template selector) for the
        /// specified item.
        /// </summary>
        /// <param name="element">
        /// Element used to display the specified item.
        /// </param>
        /// <param name="item">
        /// Specified item to display.
        /// </param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // Items that are their own container are skipped; any other container is assumed to be
            // a ContentControl.
            if (element != item)
            {
                ContentControl container = element as ContentControl;

                // A selector, when present, wins over ItemTemplate, even when it returns null.
                DataTemplate dataTemplate = (ItemTemplateSelector == null)
                    ? ItemTemplate
                    : ItemTemplateSelector.SelectTemplate(item, element);
                container.ContentTemplate = dataTemplate;
                container.Content = item;
            }
        }

        /// <summary>
        /// The ClearContainerForItemOverride(DependencyObject, object) override. 
        /// Undo the effects of the PrepareContainerForItemOverride(DependencyObject, object) method.
        /// </summary>
        /// <param name="element">
        /// Container element used to display the specified item.
        /// </param>
        /// <param name="item">
        /// The specified item to display.
        /// </param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Clearing mirrors preparation so recycled containers hold no stale item or template.
            if (element != item)
            {
                ContentControl container = element as ContentControl;
                container.ContentTemplate = null;
                container.Content = null;
            }
        }

        /// <summary>
        /// Gets or sets the custom style applied for the container.
        /// </summary>
        /// <remarks>
        /// This dependency property indicates the <see cref="System.Windows.Style"/>
        /// that will be applied to the container created to represent the item.
        /// The container here is the <see cref="System.Windows.Controls.ContentControl"/>.
        /// </remarks>
        /// <seealso cref="ItemTemplate"/>
        public Style ItemStyle
        {
            get
            {
                return (Style)GetValue(C1ItemsControl.ItemStyleProperty);
            }
            set
            {
                SetValue(C1ItemsControl.ItemStyleProperty, value);
            }
        }

        /// <summary>
        /// A template that defines the visualization of the data object.
        /// </summary>
        /// <remarks>
        /// This property is of type <see cref="System.Windows.DataTemplate"/>.
        /// Among other things, this property is used to specify the overall layout
        /// for the bound data in each item being displayed.
        /// </remarks>
        /// <seealso cref="ItemStyle"/>
        public DataTemplate ItemTemplate
        {
            get
            {
                return (DataTemplate)GetValue(C1ItemsControl.ItemTemplateProperty);
            }
            set
            {
                SetValue(C1ItemsControl.ItemTemplateProperty, value);
            }
        }
    }
}
