using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// An icon that actually draws Text. You can use this icon to embed any character in the font.
    /// </summary>
    public class C1FontIcon : C1Icon
    {
        #region Text DependencyProperty

        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<C1FontIcon, string>(nameof(Text), "", null, (s, o, n) =>
            {
                // Runs on every change of Text.
                s.UpdateText();
            });

        /// <summary>
        /// Gets or sets the value to be displayed in <see cref="C1FontIcon"/>.
        /// </summary>
        public string Text {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FontIcon"/> class.
        /// </summary>
        public C1FontIcon() : base()
        {
            Initialize();
        }

        void Initialize()
        {
            DefaultStyleKey = typeof(C1FontIcon);
        }

        protected override void InitializeUI()
        {
            // The template must contain a TextBlock named "Label"; otherwise the as-cast gives
            // null and the next line throws.
            var label = GetTemplateChild("Label") as TextBlock;
            // Bindings carry later changes of Text and font on the icon to the label without
            // re-applying the template.
            label.SetBinding<C1FontIcon>(TextBlock.TextProperty, this, x => x.Text);
            label.SetBinding<C1FontIcon>(TextBlock.FontSizeProperty, this, x => x.FontSize);
            label.SetBinding<C1FontIcon>(TextBlock.FontStyleProperty, this, x => x.FontStyle);
            label.SetBinding<C1FontIcon>(TextBlock.FontWeightProperty, this, x => x.FontWeight);
            label.SetBinding<C1FontIcon>(TextBlock.FontStretchProperty, this, x => x.FontStretch);
            UpdateText();
        }

        void UpdateText()
        {
        }

    }
}
