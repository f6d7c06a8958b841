/*
 * A square annotation that uses its single Length for both sides of its measured size.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Chart.Annotation
{
    public partial class Square : Shape, DorviRo.Annotation.ISquare
    {
        #region Dependency Property Handling
        /// <summary>
        /// The default of 0 makes the square measure 0 by 0.
        /// </summary>
        public double Length
        {
            get { return (double)GetValue(LengthProperty); }
            set { SetValue(LengthProperty, value); }
        }

        /// <summary>
        /// LengthProperty DependencyProperty.<br/>
        /// You can use this dependency property to bind/set value.
        /// <see cref="Length"/>
        /// </summary>
        public static readonly DependencyProperty LengthProperty =
          DependencyProperty.Register("Length", typeof(double), typeof(Square), new PropertyMetadata(0d));
        #endregion Dependency Property Handling
        public Square() : base()
        {
        }

        public Square(string value) : base(value)
        {
        }

        /// <summary>
        /// The int length is widened to double; for a length of 20, GetSize returns 20 by 20.
        /// </summary>
        public Square(string value, int length) : this(value)
        {
            this.Length = length;
        }

        protected override DorviRo._Size GetSize()
        {
            return new DorviRo._Size(Length, Length);
        }
    }
}
