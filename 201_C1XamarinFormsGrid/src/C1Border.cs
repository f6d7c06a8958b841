// Written for the build from its callers (this part's GridCellView and cell factories, 202's GridCellViewRenderer):
// the Xamarin.Forms core's border, a content view with a border colour and thickness. No Xamarin.Forms part declares it
// (the iOS and UWP cores hold their platforms' forms); it stands here in the core's namespace, which its callers name.
// The platform renderers draw the border; each change of a drawn property calls its On…Changed hook.
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// A content view drawn with a border of <see cref="BorderColor"/> and <see cref="BorderThickness"/>.
    /// </summary>
    public class C1Border : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor),
            typeof(Color), typeof(C1Border), Color.Default, propertyChanged: (b, o, n) => ((C1Border)b).OnBorderColorChanged());

        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness),
            typeof(Thickness), typeof(C1Border), default(Thickness), propertyChanged: (b, o, n) => ((C1Border)b).OnBorderThicknessChanged());

        /// <summary>
        /// Gets or sets the colour of the border.
        /// </summary>
        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of each side of the border.
        /// </summary>
        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == BackgroundColorProperty.PropertyName)
                OnBackgroundChanged();
            else if (propertyName == PaddingProperty.PropertyName)
                OnPaddingChanged();
        }

        internal virtual void OnBackgroundChanged()
        {
        }

        internal virtual void OnBorderColorChanged()
        {
        }

        internal virtual void OnBorderThicknessChanged()
        {
        }

        internal virtual void OnPaddingChanged()
        {
        }
    }
}
