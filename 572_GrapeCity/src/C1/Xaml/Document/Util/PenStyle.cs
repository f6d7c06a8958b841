using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Defines and gets the various drawing attributes used to draw a line. 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct PenStyle
    {
        /// <summary> 
        /// Gets a value that represents the cap style to use at the beginning of lines drawn. The default is <see cref="CapStyle.Flat"/>. 
        /// The start cap can be different from the end cap.
        /// </summary> 
        public CapStyle StartCap;

        /// <summary> 
        /// Gets a value that represents the cap style to use at the end of lines drawn. The default is <see cref="CapStyle.Flat"/>. 
        /// The end cap can be different from the start cap. 
        /// </summary>
        public CapStyle EndCap;

        /// <summary>
        /// Gets a value that represents the cap style to use at the beginning and end of dashes in the dashed lines. 
        /// The default value is <see cref="CapStyle.Square"/>.
        /// </summary>
        public CapStyle DashCap;

        /// <summary>
        /// Gets a value that represents the type of join used where line segments meet.
        /// The default value is <see cref="LineJoin.Miter"/>
        /// </summary>
        public LineJoin LineJoin;

        /// <summary>
        /// Gets a value that represents the limit on how far the miter join can extend from the join point. 
        /// The MiterLimit property is useful for avoiding excessively long miter joins on very sharp angles in paths. 
        /// Miter length is measured as the distance from the intersection of the line walls on the inside of the join to the intersection
        /// of the line walls on the outside of the join. The default value is 10. 
        /// </summary>
        public float MiterLimit;

        /// <summary>
        /// Gets a value that represents the dash style of a line. The default is <see cref="DashStyle.Solid"/>. 
        /// </summary>
        public DashStyle DashStyle;

        /// <summary>
        /// Gets a value that represents the distance from the start of the line to the start of the first dash.
        /// </summary>
        public float DashOffset;

        /// <summary>
        /// Gets an array of values that define the weights of the dash segments and spaces in a dashed line. 
        /// </summary>
        public float[] DashPattern;

        /// <summary>
        /// Initializes a new instance of the <see cref="PenStyle"/> struct.
        /// </summary>
        public PenStyle(DashStyle dashStyle)
        {
            // These are the defaults documented for each field: flat line caps, square dash caps,
            // a miter join with limit 10, and no dash offset.
            StartCap = CapStyle.Flat;
            EndCap = CapStyle.Flat;
            DashCap = CapStyle.Square;
            LineJoin = LineJoin.Miter;
            MiterLimit = 10;
            DashStyle = dashStyle;
            DashOffset = 0;
            // A preset dash style carries no custom pattern.
            DashPattern = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PenStyle"/> struct.
        /// </summary>
        public PenStyle(float[] dashPattern)
        {
            StartCap = CapStyle.Flat;
            EndCap = CapStyle.Flat;
            DashCap = CapStyle.Square;
            LineJoin = LineJoin.Miter;
            MiterLimit = 10;
            DashOffset = 0;
            // An empty or null pattern means a solid line; a real pattern sets DashStyle to None
            // so the custom pattern is used instead of a preset style.
            if (dashPattern == null || dashPattern.Length == 0)
            {
                DashStyle = DashStyle.Solid;
                DashPattern = null;
            }
            else
            {
                DashStyle = DashStyle.None;
                DashPattern = dashPattern;
            }
        }
    }
}
