using Windows.UI;
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
	/// <summary>
    /// Describes gradient stop.
	/// </summary>
	public class GradientStop : IC1Serializable
	{
        private double _position;
		private Color _color;

		/// <summary>
		/// The names under which Position and Color are written and read.
		/// </summary>
		const string c_Position = "Position";
		const string c_Color = "Color";
		/// <summary>
		/// Leaves position 0 and the default color until Deserialize assigns them.
		/// </summary>
		GradientStop() { }
		/// <summary>
		/// Returns instance of <see cref="GradientStop"/>.
		/// </summary>
		/// <param name="position">Describes the location of the gradient step; in the range from 0 (0%) to 1 (100%).</param>
		/// <param name="color">The color associated with the gradient step.</param>
        /// <returns>Instance of <see cref="GradientStop"/>.</returns>
		public GradientStop(double position, Color color)
		{
			// The position is not clamped. Values outside 0 to 1 are stored as given.
			this._position = position;
			this._color = color;
		}
		internal GradientStop(Color color, double position) : this(position, color)
		{
		}
        /// <summary>
        /// Takes a System.Drawing color and converts it to the platform Color before storing.
        /// </summary>
        internal GradientStop(System.Drawing.Color color, double position)
			: this(position, GrapeCity.Documents.Drawing.ColorExt.ToC1Color(color))
		{
		}
		/// <summary>Performs deep compare of two <see cref="GradientStop"/> objects.</summary>
		/// <param name="obj">The instance to compare with.</param>
		/// <returns>true if the argument has the same position and color; otherwise false.</returns>
		public override bool Equals(object obj)
		{
			GradientStop stop = obj as GradientStop;
			// Positions must match exactly as doubles. For example, 0.5 and 0.5000001 are
			// different stops.
			return stop != null && this._position == stop._position && C1Colors.AreColorsEqual(_color, stop._color);
		}
		/// <summary>
		/// Hash function.
		/// </summary>
		/// <returns>Hash code calculated from all the members.</returns>
		public override int GetHashCode()
		{
            // The cast truncates, so every position from 0 up to just below 1 contributes 0. Stops
            // that differ only in position there share a hash, but Equals still tells them apart.
            return (int)_position ^ _color.GetHashCode();
		}

        /// <summary>
        /// Gets the position of the gradient step.
        /// </summary>
        /// <remarks>
        /// The value is in the range from 0 (0%) to 1 (100%).
        /// </remarks>
        public double Position     {   get { return _position; }     }

        /// <summary>
        /// Gets the color of the gradient step.
        /// </summary>
        public Color Color
        {
            get { return this._color; }
            // Changing a stop's color in place raises no collection event on the owning
            // collection.
            internal set { this._color = value; }
        }
        internal double Offset
        {
            get { return this._position; }
        }

		#region IC1Serializable

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			// Position is written before Color. Deserialize reads them in the same order.
			writer.WriteDouble(c_Position, _position);
			writer.WriteColor(c_Color, _color);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			// Each value is assigned only when ReadProp reports it present. A missing value keeps
			// the current one.
			if (reader.ReadProp())
				this._position = reader.ReadDouble();
			if (reader.ReadProp())
				this._color = reader.ReadColor();
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
		#endregion
	}
}
