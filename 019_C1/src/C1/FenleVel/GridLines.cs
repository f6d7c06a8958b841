namespace C1.FenleVel
{
    /// <summary>
    /// <para>Hold information about all gridlines of <see cref="RenderTable"/>.</para>
    /// </summary>
    /// <remarks>
    /// <para>See also:<br />
    /// LineDef<br />
    /// RenderObject.Style</para>
    /// </remarks>
    public struct GridLines : IGridLines
    {
        // Field
        LineDef _left;
        /// <summary>
        /// <para>Gets or sets left gridline.</para>
        /// </summary>
        public LineDef Left { get { return _left; } set { _left = value; } }

        // Field
        LineDef _top;
        /// <summary>
        /// <para>Gets or sets top gridline.</para>
        /// </summary>
        public LineDef Top { get { return _top; } set { _top = value; } }

        // Field
        LineDef _right;
        /// <summary>
        /// <para>Gets or sets right gridline.</para>
        /// </summary>
        public LineDef Right { get { return _right; } set { _right = value; } }

        // Field
        LineDef _bottom;
        /// <summary>
        /// <para>Gets or sets bottom gridline.</para>
        /// </summary>
        public LineDef Bottom { get { return _bottom; } set { _bottom = value; } }

        // Field
        LineDef _vert;
        /// <summary>
        /// <para>Gets or sets vertical inner gridlines.</para>
        /// </summary>
        public LineDef Vert { get { return _vert; } set { _vert = value; } }

        // Field
        LineDef _horz;
        /// <summary>
        /// <para>Gets or sets horizontal inner gridlines.</para>
        /// </summary>
        public LineDef Horz { get { return _horz; } set { _horz = value; } }

        /// <summary>
        /// <para>Sets all borders to the same value.</para>
        /// </summary>
        public LineDef All
        {
            // The setter writes the four outer lines and both inner line sets. A single assignment
            // therefore styles every edge and every interior row and column separator alike. The
            // matching expression strings (LeftExpr, VertExpr and the rest) are not touched and
            // keep whatever they held.
            set
            {
                // The six fields are assigned one by one from the same value. Because GridLines is
                // a struct, this mutates only the instance the setter is called on. If the struct
                // was obtained through a property getter, the change lands on a copy and is lost
                // unless that copy is assigned back.
                _left = value;
                _top = value;
                _right = value;
                _bottom = value;
                // The inner lines are included here, unlike Borders.All, which has no inner lines
                // to set. Callers who want only the outer frame must assign Left, Top, Right and
                // Bottom individually instead.
                _vert = value;
                _horz = value;
            }
        }

        //-----------------------------------------------------------------------
        #region -=[ ICSS members ]=-

        // Field
        string _leftExpr;
        /// <summary>
        /// <para>Gets or sets expression of left gridline.</para>
        /// </summary>
        public string LeftExpr { get { return _leftExpr; } set { _leftExpr = value; } }

        // Field
        string _topExpr;
        /// <summary>
        /// <para>Gets or sets expression of top gridline.</para>
        /// </summary>
        public string TopExpr { get { return _topExpr; } set { _topExpr = value; } }

        // Field
        string _rightExpr;
        /// <summary>
        /// <para>Gets or sets expression of right gridline.</para>
        /// </summary>
        public string RightExpr { get { return _rightExpr; } set { _rightExpr = value; } }

        // Field
        string _bottomExpr;
        /// <summary>
        /// <para>Gets or sets expression of bottom gridline.</para>
        /// </summary>
        public string BottomExpr { get { return _bottomExpr; } set { _bottomExpr = value; } }

        // Field
        string _vertExpr;
        /// <summary>
        /// <para>Gets or sets expression of vertical inner gridlines.</para>
        /// </summary>
        public string VertExpr { get { return _vertExpr; } set { _vertExpr = value; } }

        // Field
        string _horzExpr;
        /// <summary>
        /// <para>Gets or sets expression of horizontal inner gridlines.</para>
        /// </summary>
        public string HorzExpr { get { return _horzExpr; } set { _horzExpr = value; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IGridLines.ResetAll() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IGridLines.ResetLeft() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IGridLines.HasLeft { get { return true; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IGridLines.ResetTop() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IGridLines.HasTop { get { return true; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IGridLines.ResetRight() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IGridLines.HasRight { get { return true; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IGridLines.ResetBottom() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IGridLines.HasBottom { get { return true; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IGridLines.ResetVert() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IGridLines.HasVert { get { return true; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IGridLines.ResetHorz() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IGridLines.HasHorz { get { return true; } }
        #endregion
    }
}
