using System;
#if WINDOWS_UWP
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media.Imaging;
#else
using System.Windows;
using System.Windows.Media.Imaging;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    /// <summary>
    /// Represents a C1TextElement that displays bulleted, numbered, or similarly enumerated items.
    /// </summary>
#if WINDOWS_UWP
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "ListItems")]
#else
    [System.Windows.Markup.ContentProperty("ListItems")]
#endif
    public class C1List : C1Block
    {
        /// <summary>
        /// Identifies the MarkerStyle dependency property.
        /// </summary>
        public static readonly StyleProperty MarkerStyleProperty = new StyleProperty(TextMarkerStyle.Disc, inherited: true);

        /// <summary>
        /// Identifies the MarkerImage dependency property.
        /// </summary>
        public static readonly StyleProperty MarkerImageProperty = new StyleProperty(null, inherited: true);

        /// <summary>
        /// Identifies the MarkerTemplate dependency property.
        /// </summary>
        public static readonly StyleProperty MarkerTemplateProperty = new StyleProperty(null, inherited: true);

        /// <summary>
        /// Identifies the StartIndex dependency property.
        /// </summary>
        public static readonly StyleProperty StartIndexProperty = new StyleProperty(1);

        /// <summary>
        /// The margin ResetMargin restores, starting at the list default of 40 left and 10 bottom.
        /// </summary>
        private Thickness _oldMargin;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1List"/> class.
        /// </summary>
        public C1List()
        {
            _oldMargin = new Thickness(40, 0, 0, 10);
            InternalSetValue<Thickness>(C1TextElement.MarginProperty, _oldMargin);
        }

        /// <summary>
        /// Gets the C1ListItems collection.
        /// </summary>
        public ProxyCollection<C1ListItem> ListItems
        {
            // A new wrapper over Children is built on every read.
            get { return new ProxyCollection<C1ListItem>(Children); }
        }

        /// <summary>
        /// Determines whether a specified element type is a legal child of the current element.
        /// </summary>
        /// <param name="type">The element type to evaluate.</param>
        /// <returns>true if type is a legal child element of current element; otherwise, false.</returns>
        public override bool IsValidChild(Type type)
        {
            // Accepts whatever is valid for a list item or a nested list.
            return typeof(C1ListItem).IsValidChild(type) || typeof(C1List).IsValidChild(type);
        }

        /// <summary>
        /// Inserts C1ListItem element as a child of this C1List.
        /// </summary>
        /// <param name="item"></param>
        internal void Add(C1ListItem item)
        {
            this.Children.Add(item);
        }

        /// <summary>
        /// Gets or sets the marker style of the list.
        /// </summary>
        public TextMarkerStyle MarkerStyle
        {
            get
            {
                // Inheritable with default Disc, so nested lists take their parent's marker style
                // unless set.
                return GetValue<TextMarkerStyle>(MarkerStyleProperty);
            }
            set
            {
                SetValue<TextMarkerStyle>(MarkerStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the marker image of the list.
        /// </summary>
        public BitmapSource MarkerImage
        {
            get
            {
                return GetValue<BitmapSource>(MarkerImageProperty);
            }
            set
            {
                SetValue<BitmapSource>(MarkerImageProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the marker template of the list.
        /// </summary>
        public DataTemplate MarkerTemplate
        {
            get
            {
                return GetValue<DataTemplate>(MarkerTemplateProperty);
            }
            set
            {
                SetValue<DataTemplate>(MarkerTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the start index of the list.
        /// </summary>
        public int StartIndex
        {
            get
            {
                // Not inheritable, default 1.
                return GetValue<int>(StartIndexProperty);
            }
            set
            {
                SetValue<int>(StartIndexProperty, value);
            }
        }

        public override Thickness Margin
        {
            get
            {
                return base.Margin;
            }
            // Every set through this property also becomes the value ResetMargin restores.
            set
            {
                base.Margin = value;
                if (!_oldMargin.Equals(value))
                {
                    _oldMargin = value;
                }
            }
        }

        /// <summary>
        /// Resets Margin to it's default value.
        /// </summary>
        internal void ResetMargin()
        {
            // Because the setter keeps _oldMargin current, this only changes something when the
            // margin was altered without going through Margin.
            if (!Margin.Equals(_oldMargin))
            {
                Margin = _oldMargin;
            }
        }
    }
}
