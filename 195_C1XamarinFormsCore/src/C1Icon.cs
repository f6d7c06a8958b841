/*
 * An abstract base for icon views. It holds a color and a padding as bindable properties and
 * passes each change, with its old and new values, to a virtual hook that subclasses can override.
 * It also offers virtual InitializeUI and FinalizeUI hooks and shared default size values.
 * SetRenderSize, which is internal, writes the width and height requests.
 */
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    public abstract class C1Icon : View, IDependencyObject
    {
        public static readonly BindableProperty ColorProperty = BindablePropertyEx.Register<C1Icon, Color>(nameof(Color), ColorEx.Default,
            (s, o, n) => s.OnColorChanged(o, n));
        public static readonly BindableProperty PaddingProperty = BindablePropertyEx.Register<C1Icon, Thickness>(nameof(Padding), ThicknessEx.Create(0),
            (s, o, n) => s.OnPaddingChanged(o, n));

        /// <summary>
        /// Both defaults are 40 units; they are static, so one value is shared by every subclass.
        /// </summary>
        protected static double DEFAULT_WIDTH = 40;
        protected static double DEFAULT_HEIGHT = 40;

        public C1Icon()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        protected virtual void InitializeUI()
        {
        }

        protected virtual void FinalizeUI()
        {
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        protected virtual void OnColorChanged(Color oldColor, Color newColor)
        {
        }

        protected virtual void OnPaddingChanged(Thickness oldPadding, Thickness newPadding)
        {
        }

        /// <summary>
        /// These are size requests rather than final bounds, so the layout system may still give
        /// the view a different size.
        /// </summary>
        internal void SetRenderSize(double width, double height)
        {
            this.WidthRequest = width;
            this.HeightRequest = height;
        }
    }
}
