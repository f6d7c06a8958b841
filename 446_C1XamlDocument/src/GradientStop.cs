using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
	/// <summary>
	/// A color and position pair. Brushes replace stops rather than edit them; only the library recolours the stops it
	/// made itself (the internal setter).
	/// </summary>
	public class GradientStop : IC1Serializable
	{
		const string c_Position = "Position";
		const string c_Color = "Color";

		private double _position;
		private Windows.UI.Color _color;

		/// <summary>
		/// Parameterless constructor for deserialization, which fills the fields through
		/// Deserialize.
		/// </summary>
		private GradientStop()
		{
		}

		public GradientStop(double position, Windows.UI.Color color)
		{
			_position = position;
			_color = color;
		}

		// Joined from 572's copy: the stop made from a System.Drawing colour (the PDF shadings build their stops so).
		internal GradientStop(Windows.UI.Color color, double position) : this(position, color)
		{
		}

		internal GradientStop(System.Drawing.Color color, double position)
			: this(position, GrapeCity.Documents.Drawing.ColorExt.ToC1Color(color))
		{
		}

		public override bool Equals(object obj)
		{
			var stop = obj as GradientStop;
			// Positions are compared exactly, with no tolerance.
			return stop != null && _position == stop._position
				&& C1Colors.AreColorsEqual(_color, stop._color);
		}

		public override int GetHashCode()
		{
			// Truncating the position means that stops between 0 and 1 differ in hash only by
			// color. This is still consistent with Equals.
			return ((int) _position) ^ _color.GetHashCode();
		}

		public double Position
		{
			get { return _position; }
		}

		public Windows.UI.Color Color
		{
			get { return _color; }
			// Joined from 572's copy: the library itself may recolour the stops it made (a PDF shading's alpha).
			internal set { _color = value; }
		}

		internal double Offset
		{
			get { return _position; }
		}

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			writer.WriteDouble( c_Position, _position );
			writer.WriteColor( c_Color, _color );
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			// Properties are read in the order Serialize writes them: position, then color.
			if ( reader.ReadProp() )
				_position = reader.ReadDouble();
			if ( reader.ReadProp() )
				_color = reader.ReadColor();
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
	}
}
