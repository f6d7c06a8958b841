using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Represents the base class for the vector icon.
    /// </summary>
    public abstract class C1VectorIcon : C1Icon
    {
        /// <summary>
        /// Identifies the <see cref="ViewBox"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ViewBoxProperty = BindablePropertyEx.Register<C1VectorIcon, Rectangle>(
            nameof(ViewBox),
            RectEx.Empty,
            (s, o, n) => s.OnViewBoxChanged());

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StrokeThicknessProperty = BindablePropertyEx.Register<C1VectorIcon, double>(
            nameof(StrokeThickness),
            0d, 
            (s, o, n) => s.OnStrokeThicknessChanged());

        /// <summary>
        /// Identifies the <see cref="StrokeColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StrokeColorProperty = BindablePropertyEx.Register<C1VectorIcon, Color>(
            nameof(StrokeColor),
            ColorEx.Default,
            (s, o, n) => s.OnStrokeColorChanged());


        /// <summary>
        /// Initializes a new instance of the <see cref="C1VectorIcon"/> class.
        /// </summary>
        public C1VectorIcon()
        {
            // Runs from every constructor overload, so any setup added to Initialize applies
            // however the icon is created.
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// This method is called when UI is initialized.
        /// </summary>
        protected override void InitializeUI()
        {
            // Builds the geometry once the UI exists. The property callbacks rebuild it too, so
            // values assigned before initialization are picked up here.
            UpdateGeometry();
        }

        /// <summary>
        /// This method is called when this icon is finalized.
        /// </summary>
        protected override void FinalizeUI()
        {
        }

        /// <summary>
        /// Gets or sets the bounding box for the geometry.
        /// </summary>
        public Rectangle ViewBox
        {
            // Defaults to RectEx.Empty. Only the triangle templates assign a box; the other path
            // templates leave this default.
            get { return (Rectangle)GetValue(ViewBoxProperty); }
            set { SetValue(ViewBoxProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stroke thickness.
        /// </summary>
        public double StrokeThickness
        {
            // Defaults to 0. A change redoes only the path, not the view box or geometry.
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stroke color.
        /// </summary>
        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        /// <summary>
        /// The actual view box is refreshed before the path, so the path update works from the new
        /// box rather than the previous one.
        /// </summary>
        private void OnViewBoxChanged()
        {
            UpdateActualViewBox();
            UpdatePath();
        }

        /// <summary>
        /// Thickness and colour affect only the drawn path, so the view box is left alone.
        /// </summary>
        private void OnStrokeThicknessChanged()
        {
            UpdatePath();
        }

        private void OnStrokeColorChanged()
        {
            UpdatePath();
        }

        private void UpdateActualViewBox()
        {
        }

        private void UpdatePath()
        {
        }

        /// <summary>
        /// Updates the geometry.
        /// </summary>
        protected void UpdateGeometry()
        {
        }
    }
}
