/*
 * Holds the line definitions for a grid: the four outer edges plus the inner vertical and
 * horizontal lines, with a string expression beside each, as a mutable struct behind IGridLines.
 * There are no radii and no width checks; each setter stores what it is given. The write-only All
 * setter puts one LineDef reference on all six lines. A line counts as set while it is non-null,
 * and each Reset method clears a line together with its expression. Because this is a struct,
 * assigning it copies the fields, but the copies share the LineDef objects.
 */
namespace C1.FenleVelClient
{
    using SmartAssembly.Attributes;
    using System.Reflection;

    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal struct GridLines : IGridLines
    {
        // IGridLines
        public LineDef Left
        {
            get { return _left; }
            set { _left = value; }
        }
        public LineDef Top
        {
            get { return _top; }
            set { _top = value; }
        }
        public LineDef Right
        {
            get { return _right; }
            set { _right = value; }
        }
        public LineDef Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }
        public LineDef Vert
        {
            // The inner vertical line, stored and reset separately from the outer Left and Right
            // edges.
            get { return _vert; }
            set { _vert = value; }
        }
        public LineDef Horz
        {
            get { return _horz; }
            set { _horz = value; }
        }
        /// <summary>
        /// Write-only; it assigns one LineDef reference to all six lines, including Vert and Horz,
        /// and leaves every expression as it was.
        /// </summary>
        public LineDef All
        {
            set
            {
                _left = value;
                _top = value;
                _right = value;
                _bottom = value;
                _vert = value;
                _horz = value;
            }
        }
        public string LeftExpr
        {
            get { return _leftExpr; }
            set { _leftExpr = value; }
        }
        public string TopExpr
        {
            get { return _topExpr; }
            set { _topExpr = value; }
        }
        public string RightExpr
        {
            get { return _rightExpr; }
            set { _rightExpr = value; }
        }
        public string BottomExpr
        {
            get { return _bottomExpr; }
            set { _bottomExpr = value; }
        }
        public string VertExpr
        {
            get { return _vertExpr; }
            set { _vertExpr = value; }
        }
        public string HorzExpr
        {
            get { return _horzExpr; }
            set { _horzExpr = value; }
        }

        #region Fields
        /// <summary>
        /// A null entry means that line has not been set; HasLeft and the other Has properties test
        /// exactly this.
        /// </summary>
        private LineDef _left;
        private LineDef _top;
        private LineDef _right;
        private LineDef _bottom;
        private LineDef _vert;
        private LineDef _horz;
		// Expressions data
        private string _leftExpr;
        private string _topExpr;
        private string _rightExpr;
        private string _bottomExpr;
        private string _vertExpr;
        private string _horzExpr; 
		#endregion
    
        // Has and Reset (IBorders/IGridLines/IOffsets/IImageAlign): a side is set when it holds a value;
        // reset clears the value and its expression

        public bool HasLeft
        {
            // LineDef.Empty is a non-null object, so assigning it still makes this true.
            get { return _left != null; }
        }

        public void ResetLeft()
        {
            // Clears the line and its expression together, so a reset side cannot keep an
            // expression without a line.
            _left = null; _leftExpr = null;
        }

        public bool HasTop
        {
            get { return _top != null; }
        }

        public void ResetTop()
        {
            _top = null; _topExpr = null;
        }

        public bool HasRight
        {
            get { return _right != null; }
        }

        public void ResetRight()
        {
            _right = null; _rightExpr = null;
        }

        public bool HasBottom
        {
            get { return _bottom != null; }
        }

        public void ResetBottom()
        {
            _bottom = null; _bottomExpr = null;
        }

        public bool HasVert
        {
            get { return _vert != null; }
        }

        public void ResetVert()
        {
            _vert = null; _vertExpr = null;
        }

        public bool HasHorz
        {
            get { return _horz != null; }
        }

        public void ResetHorz()
        {
            _horz = null; _horzExpr = null;
        }

        /// <summary>
        /// Calls each of the six Reset methods in turn, leaving every line and expression null, the
        /// same state as default(GridLines).
        /// </summary>
        public void ResetAll()
        {
            ResetLeft();
            ResetTop();
            ResetRight();
            ResetBottom();
            ResetVert();
            ResetHorz();
        }
    }
}
