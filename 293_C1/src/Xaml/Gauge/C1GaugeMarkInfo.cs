using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Gauge
{
    /// <summary>
    /// Defines the information about <see cref="C1GaugeMark"/>.
    /// </summary>
    public class C1GaugeMarkInfo : C1GaugeDecoratorInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeMarkInfo"/> class.
        /// </summary>
        /// <param name="mark">The mark that this info relates to.</param>
        public C1GaugeMarkInfo(C1GaugeMark mark) : base(mark)
        {
            // Repeats what the base constructor already assigned, so Decorator points at the mark.
            Decorator = mark;
        }

        /// <summary>
        /// Gets or sets the value of the mark.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Gets the C1GaugeMark object.
        /// </summary>
        public C1GaugeMark GaugeMark
        {
            get
            {
                // Returns null if Decorator is later set to something that is not a C1GaugeMark.
                return Decorator as C1GaugeMark;
            }
        }
    }
}
