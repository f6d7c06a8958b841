namespace C1.Xaml.Gauge
{
	/// <summary>
	/// Gives information about <see cref="C1GaugeMark"/>.
	/// </summary>
	public class C1GaugeMarkInfo : C1GaugeDecoratorInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeMarkInfo"/> class.
		/// </summary>
		/// <param name="mark">The mark.</param>
		public C1GaugeMarkInfo(C1GaugeMark mark)
			: base(mark)
		{
			// Decorator is set again after the base constructor. GaugeMark reads it back as a
			// C1GaugeMark and gives null if it holds another type.
			Decorator = mark;
		}

		/// <summary>
		/// Gets or sets the mark's value.
		/// </summary>
		public double Value { get; set; }

		/// <summary>
		/// Gets the <see cref="C1GaugeMark"/>.
		/// </summary>
		public C1GaugeMark GaugeMark
		{
			get { return Decorator as C1GaugeMark; }
		}
	}
}
