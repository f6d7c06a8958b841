using System;
using Windows.Foundation;
using Windows.UI;
using System.Collections.Generic;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// Represents a comment object of Excel worksheet.
    /// </summary>
    public class XLCommentShape : XLTextShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XLCommentShape"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public XLCommentShape(string text, int x, int y)
            : this(text, (double)x, (double)y, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XLCommentShape"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width of pixel.</param>
        /// <param name="height">The height of pixel.</param>
        public XLCommentShape(string text, Double x, Double y, Double width, Double height)
        {
            // The -1 sizes from the shorter constructors pass through, so the two-point Rect
            // normalizes them into a 1x1 box starting one unit up and left.
            Rectangle = new Rect(new Point(x, y), new Point(x + width, y + height));
            Text = text;
            Init();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="XLCommentShape"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="rc">The rectangle position.</param>
        public XLCommentShape(string text, Rect rc)
            : this(text, rc.X, rc.Y, rc.Width, rc.Height)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="XLCommentShape"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public XLCommentShape(string text) : this(text, 0, 0, -1, -1)
        {
        }

        internal XLCommentShape(XLSheet sheet, string text)
            : base(sheet)
        {
            Text = text;
            Init();
        }

        /// <summary>
        /// Comment defaults: the shape is hidden until hover, with a light yellow fill and a black
        /// shadow.
        /// </summary>
        void Init()
        {
            // FillColor goes through its setter, so the filled flag is recomputed from the yellow,
            // which is not transparent.
            ShadowColor = XLStyle.GetSysColor(Colors.Black);
            ForeColor = XLStyle.GetSysColor(Colors.LightYellow);
            FillColor = XLStyle.GetSysColor(Colors.LightYellow);
            TextToFit = true;
            Visible = false;
        }

        /// <summary>
        /// Gets if this shape is empty (has no text).
        /// </summary>
        public override bool IsEmpty
        {
            get { return (string.IsNullOrEmpty(Text)); }
        }

        /// <summary>
        /// Gets or sets determines if comment is always visible
        /// or shown when mouse hovers the shape object (the default behavior).
        /// </summary>
        public Boolean Visible
        {
            get;
            set;
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextBox; }
        }

        /// <summary>
        /// Always Comment, so the setter that the XLShape constructor calls has no effect here.
        /// </summary>
        internal override AnchorType AnchorType { get { return AnchorType.Comment; } }

        internal override Boolean IsClientTextbox
        {
            get { return true; }
        }

        // Excel permits to position floating comments on a sheet if visible,
        // the position is determined from associated shape that used for a note object,
        // here is kept a reference to this shape or null if default values are used.
        internal XLShape BaseShape { get; set; }

        #region Implementation

        /// <summary>
        /// Runs the base parse first, then reads only what XLShape and XLTextShape left unconsumed.
        /// </summary>
        protected internal override System.Collections.IDictionary ParseProperties(System.Collections.IDictionary properties)
        {
            Dictionary<ushort, int> output = new Dictionary<UInt16, Int32>();
            properties = base.ParseProperties(properties);

            foreach (UInt16 idOpaque in properties.Keys)
            {
                Int32 value = (Int32)properties[idOpaque];

                switch (idOpaque & BiffEscher.BIT_MASK_IDOPAQUE)
                {
                    case BiffEscher.SHADOW_COLOR:
                        // Read as ARGB from the high byte down, e.g. 0xFF102030 gives A=255,
                        // R=0x10, G=0x20, B=0x30.
                        ShadowColor = Color.FromArgb((byte)(value >> 24), (byte)((value & 0x00ff0000) >> 16),
                            (byte)((value & 0x0000ff00) >> 8), (byte)(value & 0x000000ff));
                        break;
                    case BiffEscher.FILTERED_V2:
                        // Only the exact value 0x20002 means hidden; any other value makes the
                        // comment always visible.
                        Visible = (value == 0x20002) ? false : true;
                        break;

                    // Ids 344 and 575 are dropped on read because CreateProperties always writes
                    // fixed values for them.
                    case 344:
                        break;

                    case 575:
                        break;
                    default:
                        output.Add(idOpaque, value);
                        break;
                }
            }

            return output;
        }

        /// <summary>
        /// These ids are added before base writes its own, so a base id that matches one of them
        /// would make Add throw.
        /// </summary>
        protected internal override void CreateProperties(System.Collections.IDictionary properties)
        {
            // Hidden is 0x00020002; a visible comment has the hidden bit cleared.
            properties.Add(BiffEscher.FILTERED_V2, Visible ? 0x00020000 : 0x00020002);
            properties.Add((ushort)575, 0x00030003);
            // A packed RGB with a zero high byte, as the other workbook writers store it.
            properties.Add(BiffEscher.SHADOW_COLOR, (this.ShadowColor.R << 16) | (this.ShadowColor.G << 8) | this.ShadowColor.B);
            properties.Add((ushort)344, 00);
            base.CreateProperties(properties);
        }
        #endregion
    }
}
