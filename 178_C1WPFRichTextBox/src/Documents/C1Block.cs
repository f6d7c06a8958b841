using System.CodeDom;
#if WINDOWS_UWP
using Windows.UI.Xaml.Controls;
#else
using System.Windows.Controls;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    /// <summary>
    /// Represents a base class that define a content that the Document object is to contain.
    /// </summary>
    public abstract class C1Block : C1TextElement
    {
        /// <summary>
        /// Identifies the TextAlignment dependency property.
        /// </summary>
        public static readonly StyleProperty TextAlignmentProperty = new StyleProperty(C1TextAlignment.Left, inherited: true);

        /// <summary>
        /// Identifies the TextIndent dependency property.
        /// </summary>
        public static readonly StyleProperty TextIndentProperty = new StyleProperty(0.0, inherited: true);

        /// <summary>
        /// Identifies the PageBreakBefore dependency property.
        /// </summary>
        public static readonly StyleProperty PageBreakBeforeProperty = new StyleProperty(PageBreak.Auto);

        /// <summary>
        /// Identifies the PageBreakAfter dependency property.
        /// </summary>
        public static readonly StyleProperty PageBreakAfterProperty = new StyleProperty(PageBreak.Auto);

        /// <summary>
        /// Identifies the LineSpacing dependency property.
        /// </summary>
        public static readonly StyleProperty LineSpacingProperty = new StyleProperty(1.0, inherited: true);

        /// <summary>
        /// Gets or sets the text alignment of the block.
        /// </summary>
        public C1TextAlignment TextAlignment
        {
            // Inheritable, default Left.
            get
            {
                return GetValue<C1TextAlignment>(TextAlignmentProperty);
            }
            set
            {
                SetValue<C1TextAlignment>(TextAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text indent of the block.
        /// </summary>
        public double TextIndent
        {
            // Inheritable, default 0.
            get
            {
                return GetValue<double>(TextIndentProperty);
            }
            set
            {
                SetValue<double>(TextIndentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the line spacing of the block.
        /// </summary>
        public double LineSpacing
        {
            // Inheritable, default 1.0.
            get
            {
                return GetValue<double>(LineSpacingProperty);
            }
            set
            {
                SetValue<double>(LineSpacingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the pagebreakbefore action of the block.
        /// </summary>
        public PageBreak PageBreakBefore
        {
            // PageBreakBefore and PageBreakAfter are not inheritable and default to Auto.
            // C1TextElementView.LayoutInline acts only on Always.
            get
            {
                return GetValue<PageBreak>(PageBreakBeforeProperty);
            }
            set
            {
                SetValue<PageBreak>(PageBreakBeforeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the pagebreakafter action of the block.
        /// </summary>
        public PageBreak PageBreakAfter
        {
            get
            {
                return GetValue<PageBreak>(PageBreakAfterProperty);
            }
            set
            {
                SetValue<PageBreak>(PageBreakAfterProperty, value);
            }
        }
    }
}
