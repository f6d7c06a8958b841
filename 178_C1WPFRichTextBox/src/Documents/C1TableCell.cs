using System;
#if WINDOWS_UWP
using Windows.UI.Xaml.Markup;
#else
using System.Windows.Markup;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
#if WINDOWS_UWP
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Blocks")]
#else
    [ContentProperty("Blocks")]
#endif
    public class C1TableCell : C1Block
    {
        /// <summary>
        /// The delegate clamps spans to at least 1, so a value of 0 or a negative value becomes 1.
        /// </summary>
        public static readonly StyleProperty ColumnSpanProperty =
            new StyleProperty(1, v => Math.Max((int)v, 1));
        public static readonly StyleProperty RowSpanProperty =
            new StyleProperty(1, v => Math.Max((int)v, 1));

        /// <summary>
        /// Each call returns a new wrapper over Children, and markup content is added through it.
        /// </summary>
        public ProxyCollection<C1Block> Blocks
        {
            get
            {
                return new ProxyCollection<C1Block>(Children);
            }
        }

        public override bool IsValidChild(Type type)
        {
            return typeof(C1Block).IsValidChild(type);
        }

        internal void Add(C1Block block)
        {
            Children.Add(block);
        }

        public int ColumnSpan
        {
            get
            {
                return GetValue<int>(ColumnSpanProperty);
            }
            set
            {
                SetValue(ColumnSpanProperty, value);
            }
        }
        public int RowSpan
        {
            get
            {
                return GetValue<int>(RowSpanProperty);
            }
            set
            {
                SetValue(RowSpanProperty, value);
            }
        }
        internal int? BeginIndexOfRowSpan { get; set; }
        internal int? BeginIndexOfColSpan { get; set; }
        internal bool? IsEndMerged { get; set; }
        /// <summary>
        /// A cell counts as merged as soon as it spans more than one row or more than one column.
        /// </summary>
        internal bool IsMerged
        {
            get
            {
                return RowSpan > 1 || ColumnSpan > 1;
            }
        }

        internal int Left { get; set; }
    }
}
