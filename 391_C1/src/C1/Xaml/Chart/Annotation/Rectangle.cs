/*
 * A rectangle annotation whose measured size is exactly its stored Width and Height, with its text
 * handled by the Shape base through the string constructor.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Chart.Annotation
{
    public partial class Rectangle : Shape, DorviRo.Annotation.IRectangle
    {
        #region Dependency Property Handling
        /// <summary>
        /// Unlike Image, a value of 0 is not replaced by anything, so a rectangle left at the
        /// defaults measures 0 by 0.
        /// </summary>
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// WidthProperty DependencyProperty.<br/>
        /// You can use this dependency property to bind/set value.
        /// <see cref="Width"/>
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
          DependencyProperty.Register("Width", typeof(double), typeof(Rectangle), new PropertyMetadata(0d));

        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// HeightProperty DependencyProperty.<br/>
        /// You can use this dependency property to bind/set value.
        /// <see cref="Height"/>
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
          DependencyProperty.Register("Height", typeof(double), typeof(Rectangle), new PropertyMetadata(0d));
        #endregion Dependency Property Handling

        public Rectangle() : base()
        {

        }

        public Rectangle(string value) : base(value)
        {

        }

        /// <summary>
        /// Chains to the string constructor, so Content is set before the dimensions are stored.
        /// </summary>
        public Rectangle(string value, double width, double height) : this(value)
        {
            this.Height = height;
            this.Width = width;
        }

        protected override DorviRo._Size GetSize()
        {
            // Both values are passed through unchanged; for example, Width 40 and Height 10 give a
            // size of 40 by 10.
            return new DorviRo._Size(this.Width, this.Height);
        }
    }
}
