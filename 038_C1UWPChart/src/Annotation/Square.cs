using System.Linq.Expressions;
using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.UWP.Chart.Annotation
{
    /// <summary>
    /// Serves as a square in <see cref="FlexChart"/>.
    /// </summary>
    public class Square : Shape, ISquare
    {
        #region ** fields

        /// <summary>
        /// Identifies the <see cref="Length"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LengthProperty = DependencyPropertyEx.Register<Square, double>(
            p => p.Length, 0);

        #endregion

        #region ** constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Square"/> class.
        /// </summary>
        public Square()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Square"/> class.
        /// </summary>
        /// <param name="value">The content to draw in the text box.</param>
        public Square(string value) : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Square"/> class.
        /// </summary>
        /// <param name="value">Annotation content.</param>
        /// <param name="length">Length of the square.</param>
        public Square(string value, int length) : this(value)
        {
            // The int length widens to double with no loss.
            Length = length;
        }

        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets the length of this square.
        /// </summary>
        public double Length
        {
            get { return (double)GetValue(LengthProperty); }
            set { SetValue(LengthProperty, value); }
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// Provides the size of the anotation.
        /// </summary>
        /// <returns>The size of the annotation.</returns>
        protected override _Size GetSize()
        {
            // A square's size is Length by Length, so it is zero until Length is set.
            return new _Size(Length, Length);
        }

        #endregion
    }
}
