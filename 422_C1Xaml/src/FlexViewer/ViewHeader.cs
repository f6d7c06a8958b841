using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// Defines a control that represents the header portion of the content view.
    /// </summary>
    [TemplatePart(Name = TitleBarGridElementName, Type = typeof(Grid))]
    public class ViewHeader : Control
    {
        /// <summary>
        /// Identifies the <see cref="HeaderContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderContentProperty = DependencyProperty.Register(
            "HeaderContent",
            typeof(UIElement),
            typeof(ViewHeader),
            new PropertyMetadata(Windows.UI.Xaml.DependencyProperty.UnsetValue));
        private Grid _titleBarGrid;
        private const string TitleBarGridElementName = "titleBarGrid";

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewHeader"/> class.
        /// </summary>
        public ViewHeader()
        {          
            DefaultStyleKey = typeof(ViewHeader);
        }

        /// <summary>
        /// Gets or sets the header content.
        /// </summary>
        public UIElement HeaderContent
        {
            get { return (UIElement)GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }

        /// <summary>
        /// Builds the visual tree for the ViewHeader control when a new template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // GetTemplateChild returns null if the template has no such part, and the cast keeps
            // it null; the margin update below checks for that.
            this._titleBarGrid = (Grid)this.GetTemplateChild("titleBarGrid");
        }

        /// <summary>
        /// The header's left margin follows the menu button's width so the title is not covered by
        /// it.
        /// </summary>
        internal void OnMenuButtonSizeChanged(double headerLeftMargin)
        {
            if (this._titleBarGrid != null)
            {
                // Only the left margin is set; any top, right or bottom margin from the template
                // is replaced with zero.
                this._titleBarGrid.Margin = new Thickness(headerLeftMargin, 0.0, 0.0, 0.0);
            }
        }
    }
}
