using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.ZenraFen
{
    /// <summary>
    /// Text box shape used as a cell comment; it starts hidden and filled with the system info
    /// color.
    /// </summary>
    public class XLCommentShape : XLTextShape
    {
        public XLCommentShape(string text, Int32 x, Int32 y)
            : this(text, x, y, -1, -1)
        {
        }

        bool _visible;
        List<OpaqueRecord> _records = new List<OpaqueRecord>();
        XLShape _baseShape;
        /// <summary>
        /// A width or height of -1 is passed through unchanged in the rectangle.
        /// </summary>
        public XLCommentShape(string text, Int32 x, Int32 y, Int32 width, Int32 height)
            : base()
        {
            this.Rectangle = new Rectangle(x, y, width, height);
            this.Text = text;
            Init();
        }

        public XLCommentShape(string text, Rectangle rc)
            : this(text, rc.X, rc.Y, rc.Width, rc.Height)
        {
        }

        public XLCommentShape(string text)
            : this(text, 0, 0, -1, -1)
        {
        }

        internal XLCommentShape(XLSheet sheet, string text)
            : base(sheet)
        {
            this.Text = text;
            Init();
        }

        void Init()
        {
            ShadowColor = System.Drawing.Color.Black;
            ForeColor = System.Drawing.SystemColors.Info;
            FillColor = System.Drawing.SystemColors.Info;
            this.TextToFit = true;
            this.Visible = false;
        }

        public override bool IsEmpty
        {
            get
            {
                // A comment with no text counts as empty.
                return string.IsNullOrEmpty(Text);
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        internal override ShapeType ShapeType
        {
            get 
            {
                return C1.ZenraFen.ShapeType.TextBox;
            }
        }


        internal override AnchorType AnchorType
        {
            get
            {
                return C1.ZenraFen.AnchorType.Comment;
            }
        }

        internal override bool IsClientTextbox
        {
            get
            {
                return true;
            }
        }

        internal List<OpaqueRecord> Records
        {
            get
            {
                return _records;
            }
        }

        internal XLShape BaseShape
        {
            get 
            { 
                return _baseShape; 
            }
            set
            {
                _baseShape = value;
            }
        }

        #region Read/Write
        /// <summary>
        /// Takes the comment's own properties out of the dictionary and returns the others; the top
        /// two bits of each property id are masked off before matching.
        /// </summary>
        protected internal override System.Collections.IDictionary ParseProperties(System.Collections.IDictionary properties)
        {
            Dictionary<ushort, int> restProperties = new Dictionary<ushort, int>();

            properties = base.ParseProperties(properties);

            foreach (ushort propid in properties.Keys)
            {
                int propval = (int)properties[propid];
                switch (propid & 0x3FFF)
                {
                    case 0x201:
                        base.ShadowColor = Color.FromArgb(propval);  // COLORREF, although the top 8-bits seem to be set to 0xFB
                        break;
                    case 0x3BF:
                        // Only the value 131074 means hidden; any other value means visible.
                        this.Visible = (propval == 131074) ? false : true;
                        break;
                    case 0x158:
                        {
                            // These properties are read and dropped here and rewritten by
                            // CreateProperties.
                            break;
                        }
                    case 0x23F:
                        {
                            break;
                        }
                    default:
                        restProperties.Add(propid, propval);
                        break;
                }
            }

            return restProperties;
        }

        protected internal override void CreateProperties(System.Collections.IDictionary properties)
        {
            properties.Add((ushort)0x3BF, this.Visible ? 0x20000 : 131074);  // 131074 (0x20002) when hidden; the hidden bit is cleared when Visible
            properties.Add((ushort)0x23F, 0x30003); //always 0x30003, 
            // The alpha byte is cleared, so the high byte is zero and the low three bytes are read
            // as an RGB color.
            properties.Add((ushort)0x201, base.ShadowColor.ToArgb() & 0xffffff); // fColor (4 bytes):  A COLORREF (section 2.2.2) that specifies the color of the shape’s drop shadow.  If the high byte of this value is zero, then the other three bytes specify an RGB color to be used for the shadow.  Note that this means that you cannot use a shadow color whose red, green, or blue component is 0x08, unless you explicitly set the highest byte of this value to zero.  If the high byte is 0xFE, then the shadow color is taken from the color scheme of the containing shape.  In any other situation, this value MUST be set to the sdrRgbBlack definition of an RGB value (see section 2.1.3).
            properties.Add((ushort)0x158, 0);  //0=Square wrapping around a shape, 1=No wrapping. Only applicable to TextBox and Comment shapes
           
            // The comment's own properties are added before the base properties; Add throws if the
            // base adds one of the same ids.
            base.CreateProperties(properties);
        }
        #endregion
    }
}
