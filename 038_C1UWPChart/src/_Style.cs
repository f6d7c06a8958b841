namespace C1.UWP.Chart
{
    /// <summary>
    /// Style of an object.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class _Style
    {
        /// <summary>
        /// Color or Brush used for drawing outlines.
        /// </summary>
        public object Stroke { get; set; }

        /// <summary>
        /// Thickness of lines, used in char elements.
        /// </summary>
        public double StrokeThickness { get; set; }

        /// <summary>
        /// Specifies array of pattern of lines (dots and gaps).
        /// Used in drawing of lines. 
        /// </summary>
        public double[] StrokePattern { get; set; }

        /// <summary>
        /// Color or Brush used for drawing filled regions.
        /// </summary>
        public object Fill { get; set; }

        /// <summary>
        /// Font, used in char elements.
        /// </summary>
        public object Font { get; set; }

        public int HAlign { get; set; }

        /// <summary>
        /// Only a null Stroke, Fill or Font is taken from parentStyle. StrokeThickness,
        /// StrokePattern and HAlign are kept. This instance is changed and returned. parentStyle
        /// must not be null.
        /// </summary>
        public _Style Combine(_Style parentStyle)
        {
            if (Stroke == null)
                Stroke = parentStyle.Stroke;

            if (Fill == null)
                Fill = parentStyle.Fill;

            if (Font == null)
                Font = parentStyle.Font;

            return this;
        }

        /// <summary>
        /// Fill, Stroke and Font objects are shared with the copy. StrokePattern gets its own
        /// array, so editing one pattern leaves the other alone.
        /// </summary>
        public _Style Clone()
        {
            _Style ret = new _Style();

            ret.Fill = this.Fill;
            ret.Stroke = this.Stroke;
            if (this.StrokePattern != null)
                ret.StrokePattern = (double[])this.StrokePattern.Clone();
            ret.StrokeThickness = this.StrokeThickness;
            ret.Font = this.Font;
            ret.HAlign = this.HAlign;

            return ret;
        }
    }
}
