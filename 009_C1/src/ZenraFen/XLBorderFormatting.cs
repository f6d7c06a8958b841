using System.Drawing;

namespace C1.ZenraFen
{
    /// <summary>
    /// Represents the borders of the result of a  <see cref="XLConditionalFormattingRule"/>.
    /// </summary>
    public sealed class XLBorderFormatting
    {
        #region Fields (11)
        
        private XLLineStyleEnum _leftBdr = XLLineStyleEnum.None;
        private XLLineStyleEnum _rightBdr = XLLineStyleEnum.None;
        private XLLineStyleEnum _topBdr = XLLineStyleEnum.None;
        private XLLineStyleEnum _bottomBdr = XLLineStyleEnum.None;
        private Color _leftColor = new Color(); // 0
        private Color _rightColor = new Color(); // 0
        private Color _topColor = new Color(); // 0
        private Color _bottomColor = new Color(); // 0

        private XLDiagonalFlags _diagBdr = XLDiagonalFlags.None;
        private XLLineStyleEnum _diagStyle = XLLineStyleEnum.None;
        private Color _diagColor = new Color(); // 0

        #endregion

        #region Properties (11)
                
        /// <summary>
        /// Gets or sets the border style for the left border.
        /// </summary>
        public XLLineStyleEnum LeftBorder
        {
            get { return _leftBdr; }
            set { _leftBdr = value; }
        } 
        
        /// <summary>
        /// Gets or sets the border style for the right border.
        /// </summary>
        public XLLineStyleEnum RightBorder
        {
            get { return _rightBdr; }
            set { _rightBdr = value; }
        }

        /// <summary>
        /// Gets or sets the border style for the top border.
        /// </summary>
        public XLLineStyleEnum TopBorder
        {
            get { return _topBdr; }
            set { _topBdr = value; }
        }

        /// <summary>
        /// Gets or sets the border style for the bottom border.
        /// </summary>
        public XLLineStyleEnum BottomBorder
        {
            get { return _bottomBdr; }
            set { _bottomBdr = value; }
        }

        /// <summary>
        /// Gets or sets the color of the left border.
        /// </summary>
        public Color LeftColor
        {
            get { return _leftColor; }
            set { _leftColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the right border.
        /// </summary>
        public Color RightColor
        {
            get { return _rightColor; }
            set { _rightColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the top border.
        /// </summary>
        public Color TopColor
        {
            get { return _topColor; }
            set { _topColor = value; }
        }
        
        /// <summary>
        /// Gets or sets the color of the bottom border.
        /// </summary>
        public Color BottomColor
        {
            get { return _bottomColor; }
            set { _bottomColor = value; }
        }

        /// <summary>
        /// Gets or sets the diagonal border direction.
        /// </summary>
        public XLDiagonalFlags Diagonal
        {
            get { return _diagBdr; }
            set { _diagBdr = value; }
        }

        /// <summary>
        /// Gets or sets the diagonal border style.
        /// </summary>
        public XLLineStyleEnum DiagonalStyle
        {
            get { return _diagStyle; }
            set { _diagStyle = value; }
        }

        /// <summary>
        /// Gets or sets the diagonal border color.
        /// </summary>
        public Color DiagonalColor
        {
            get { return _diagColor; }
            set { _diagColor = value; }
        }
        
        #endregion
                
        /// <summary>
        /// Two 32-bit words hold four 4-bit line styles and five 7-bit palette indexes. Save packs
        /// them in the same bit positions.
        /// </summary>
        internal void Load(BiffReader br)
        {
            // Cell Border (Biff8)
            uint lHorav = br.ReadUInt32();
            uint lDiag = br.ReadUInt32();

            // Cell borders (BIFF5-BIFF8)
            LeftBorder = (XLLineStyleEnum)(byte)(lHorav & 0xF);
            RightBorder = (XLLineStyleEnum)(byte)((lHorav & 0xF0) >> 4);
            TopBorder = (XLLineStyleEnum)(byte)((lHorav & 0xF00) >> 8);
            BottomBorder = (XLLineStyleEnum)(byte)((lHorav & 0xF000) >> 12);

            // Cell border colors (BIFF8)
            int idxLeft = (int)(lHorav & 0x7F0000L) >> 16;
            int idxRight = (int)(lHorav & 0x3F800000L) >> 23;
            int idxTop = (int)lDiag & 0x7F;
            int idxBottom = (int)(lDiag & 0x3F80) >> 7;

            // Palette index 0 means no color and loads as transparent white, which Save writes
            // back as 0.
            LeftColor = (idxLeft > 0) ? XLStyle.ColorFromIndex(idxLeft) : Color.FromArgb(0, 255, 255, 255);
            RightColor = (idxRight > 0) ? XLStyle.ColorFromIndex(idxRight) : Color.FromArgb(0, 255, 255, 255);
            TopColor = (idxTop > 0) ? XLStyle.ColorFromIndex(idxTop) : Color.FromArgb(0, 255, 255, 255);
            BottomColor = (idxBottom > 0) ? XLStyle.ColorFromIndex(idxBottom) : Color.FromArgb(0, 255, 255, 255);

            // Cell diagonal borders (BIFF8)
            DiagonalStyle = (XLLineStyleEnum)(byte)((lDiag & 0x1E00000L) >> 21);
            
            // Cell diagonal border color (BIFF8)
            int icvDiag = (int)(lDiag & 0x1FC000L) >> 14;
            DiagonalColor = (icvDiag > 0) ? XLStyle.ColorFromIndex(icvDiag) : Color.FromArgb(0, 255, 255, 255);
        }

        internal void Save(BiffWriter bw)
        {
            int idxLeft = XLStyle.IsTransparent(LeftColor) ? (int)0 : XLStyle.IndexFromColor(LeftColor);
            int idxRight = XLStyle.IsTransparent(RightColor) ? (int)0 : XLStyle.IndexFromColor(RightColor);
            int idxTop = XLStyle.IsTransparent(TopColor) ? (int)0 : XLStyle.IndexFromColor(TopColor);
            int idxBottom = XLStyle.IsTransparent(BottomColor) ? (int)0 : XLStyle.IndexFromColor(BottomColor);
            int idxDiag = XLStyle.IsTransparent(DiagonalColor) ? (int)0 : XLStyle.IndexFromColor(DiagonalColor);
            uint lVert = (uint)LeftBorder;
            lVert |= (uint)RightBorder << 4;
            lVert |= (uint)TopBorder << 8;
            lVert |= (uint)BottomBorder << 12;
            // The shift is done on a signed int before the cast. Indexes are assumed to be below
            // 128, or they spill into neighbouring fields.
            lVert |= (uint)(idxLeft << 16);
            lVert |= (uint)(idxRight << 23);
            uint lDown = (uint)idxTop;
            lDown |= (uint)idxBottom << 7;
            lDown |= (uint)(idxDiag << 14);
            lDown |= (uint)DiagonalStyle << 21;

            bw.Write(lVert);
            bw.Write(lDown);
        }
    }
}
