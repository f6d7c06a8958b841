/*
 * Abstract base for drawing objects on a worksheet. It holds geometry as two corner points, plus
 * line, fill, shadow, opacity, title, description, link and raw-data settings, and the owning
 * sheet. Subclasses supply the kind, whether the shape carries text and whether it counts as
 * empty. ParseProperties decodes a dictionary of 16-bit keys to int values into these fields and
 * returns the keys it does not handle, which subclasses then read. WriteProperties emits mostly
 * values that differ from the constructor defaults. Colors go through the owning workbook's
 * palette when there is one, and through SellaRex2 otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
namespace C1.ZenraFen
{
	internal abstract class Shape : ICloneable
	{
        private AnchorType anchor;
		/// <summary>
		/// GroupLevel, Position and Id read these fields. ObjectId starts at -1 and is the value
		/// ShapeCollection matches shapes by.
		/// </summary>
		internal int GroupIndex;
        internal int StackPosition;
        internal int ObjectId;
        private string title;
        private string description;
        private BiffRecord style;
        private object tag;
        private Point topLeft = new Point();
        private Point bottomRight = new Point();
        private Color fillColor;
        private Color fillBackColor;
        private string name;
        /// <summary>
        /// Default flags for a new shape; within this class only SetFlags changes them.
        /// </summary>
        private ShapeFlags flags = ShapeFlags.Locked | ShapeFlags.Print | ShapeFlags.AutoFill | ShapeFlags.AutoLine;
        private float rotation;
        private float lineWidth;
        private Color shadowColor;
        private Color lineColor;
        private int opacity;
        private int fillFlags;
        private DashStyle2 lineDash;
        private UnderlineStyle lineStyle;
        private byte[] data;
        private Hyperlink hyperlink;
        private long cachedObjectTypeId;
        /// <summary>
        /// Properties whose masked key is 127, 511 or 831 are stored under their full key and
        /// written back unchanged. The dictionary persists across ParseProperties calls.
        /// </summary>
        private System.Collections.Generic.Dictionary<ushort, int> extraProperties = new System.Collections.Generic.Dictionary<ushort, int>();
        internal Worksheet OwnerSheet;
        public abstract bool HasNoProperties();
        internal abstract ShapeType ShapeKind();
        internal abstract bool HasTextBody();
        internal Shape()
        {
            this.SetAnchor(default(AnchorType));
            this.fillColor = Color.Transparent;
            this.fillBackColor = Color.Transparent;
            this.shadowColor = Color.Black;
            this.lineColor = Color.Black;
            // 65536 is full opacity: it is the upper bound of SetOpacity and the value
            // WriteProperties skips.
            this.opacity = 65536;
            // -1 marks that no value has been set through SetCachedObjectTypeId, so ObjectTypeId
            // derives the value from the kind.
            this.cachedObjectTypeId = -1L;
            this.ObjectId = -1;
        }
        internal Shape(Worksheet sheet) : this()
        {
            this.OwnerSheet = sheet;
        }
		object ICloneable.Clone()
        {
            return this.Duplicate();
        }
		public Shape Duplicate()
		{
			return this.CopyToSheet(null);
		}
        internal virtual Shape CopyToSheet(Worksheet sheet)
		{
            // MemberwiseClone copies shallowly, so reference fields are shared with the original.
            // These include data, style, hyperlink, tag, the extra-property dictionary and
            // subclass fields such as a picture's image or a generic shape's table. With a null
            // sheet, as Duplicate passes, ShapeCollection.InsertAt skips its id check for the
            // copy.
            Shape shape = (Shape)this.MemberwiseClone();
            shape.OwnerSheet = sheet;
			return shape;
		}
        public int Id()
		{
			return this.ObjectId;
		}
        public int Position()
		{
            return this.StackPosition;
		}
        public int GroupLevel()
		{
            return this.GroupIndex;
		}
        public Worksheet Sheet()
		{
            return this.OwnerSheet;
		}
        public Workbook Workbook()
		{
            if (this.OwnerSheet == null)
			{
				return null;
			}
            return this.OwnerSheet.Book();
        }
        public Rectangle Bounds()
        {
            // The corners may be stored in either order, so the origin takes the smaller
            // coordinates and the size takes the absolute differences. Example: topLeft (10, 50)
            // and bottomRight (30, 20) give X 10, Y 20, width 20 and height 30.
            Point point = new Point(Math.Min(this.topLeft.X, this.bottomRight.X), Math.Min(this.topLeft.Y, this.bottomRight.Y));
            int num = Math.Abs(this.topLeft.Y - this.bottomRight.Y);
            int num2 = Math.Abs(this.topLeft.X - this.bottomRight.X);
            return new Rectangle(point.X, point.Y, num2, num);
        }
        public void SetBounds(Rectangle value)
        {
            // The corners are rewritten only when the normalized rectangle changes, so reversed
            // corners describing the same area are kept as they are.
            if (value != this.Bounds())
            {
                this.topLeft = value.Location;
                this.bottomRight = new Point(value.Right, value.Bottom);
            }
        }
        public float Rotation()
		{
            return this.rotation;
		}
        public void SetRotation(float value)
		{
            this.rotation = value;
		}
		public float LineWidth()
		{
            return this.lineWidth;
		}
		public void SetLineWidth(float value)
		{
            this.lineWidth = value;
		}
		public Color LineColor()
		{
            return this.lineColor;
		}
		public void SetLineColor(Color value)
		{
            this.lineColor = value;
		}
		public UnderlineStyle LineStyle()
		{
            return this.lineStyle;
		}
		public void SetLineStyle(UnderlineStyle value)
		{
            this.lineStyle = value;
		}
		public DashStyle2 LineDash()
		{
            return this.lineDash;
		}
		public void SetLineDash(DashStyle2 value)
		{
            this.lineDash = value;
        }
        internal Color FillColor()
		{
            return this.fillColor;
		}
        internal void SetFillColor(Color value)
		{
            this.fillColor = value;
		}
        internal Color ShadowColor()
		{
            return this.shadowColor;
		}
        internal void SetShadowColor(Color value)
		{
            this.shadowColor = value;
		}
        internal Color FillBackColor()
		{
            return this.fillBackColor;
		}
        internal void SetFillBackColor(Color value)
		{
            // The fill flags are set to a fixed nonzero value when SellaRex2.IsTransparent reports
            // the color and cleared otherwise; WriteProperties writes them only when they are
            // nonzero.
            this.fillFlags = SellaRex2.IsTransparent(value) ? 1114128 : 0;
            this.fillBackColor = value;
		}
        internal int Opacity()
		{
            return this.opacity;
		}
        internal void SetOpacity(int value)
		{
            this.opacity = Math.Max(0, Math.Min(value, 65536));
		}
		public string Name()
		{
            // Name, Title and Description read a null value as an empty string.
            if (this.name == null)
			{
				return string.Empty;
			}
            return this.name;
		}
		public void SetName(string value)
		{
            this.name = value;
		}
        internal object Tag()
		{
            return this.tag;
		}
        internal void SetTag(object value)
		{
            this.tag = value;
		}
        internal Point TopLeft()
		{
            return this.topLeft;
		}
        internal void SetTopLeft(Point value)
		{
            this.topLeft = value;
		}
        internal Point BottomRight()
		{
            return this.bottomRight;
		}
        internal void SetBottomRight(Point value)
		{
            this.bottomRight = value;
        }
        internal virtual AnchorType Anchor()
        {
            return this.anchor;
        }
        internal virtual void SetAnchor(AnchorType value)
        {
            this.anchor = value;
        }
        internal string Title()
        {
            if (this.title == null)
            {
                return string.Empty;
            }
            return this.title;
        }
        internal void SetTitle(string value)
        {
            this.title = value;
        }
        internal string Description()
        {
            if (this.description == null)
            {
                return string.Empty;
            }
            return this.description;
        }
        internal void SetDescription(string value)
        {
            this.description = value;
        }
        internal Hyperlink Hyperlink()
		{
            return this.hyperlink;
		}
        internal void SetHyperlink(Hyperlink value)
		{
            this.hyperlink = value;
        }
        internal BiffRecord Style()
		{
            return this.style;
		}
        internal void SetStyle(BiffRecord value)
		{
            this.style = value;
		}
        internal byte[] Data()
        {
            return this.data;
        }
        internal void SetData(byte[] value)
        {
            this.data = value;
        }
        internal ShapeFlags Flags()
		{
            return this.flags;
		}
        internal void SetFlags(ShapeFlags value)
		{
            this.flags = value;
        }
		internal long ObjectTypeId()
		{
            // A value set through SetCachedObjectTypeId takes precedence; the value computed below
            // is returned without being stored.
            if (this.cachedObjectTypeId != -1L)
			{
                return this.cachedObjectTypeId;
			}
			ShapeType shapeType = this.ShapeKind();
			// Rectangle, RoundRectangle and TextBox fall through to the anchor test. PictureFrame
			// and every other kind return fixed ids, so a GenericShape's result follows the kind
			// given to SetKind.
			switch (shapeType)
			{
			case ShapeType.Rectangle:
			case ShapeType.RoundRectangle:
			case ShapeType.TextBox:
				break;
			case ShapeType.PictureFrame:
				return 19860828L;
			default:
				return 19859168L;
			}
            // Text-bearing kinds anchored to a comment get 0, and all other text-bearing kinds get
            // a separate fixed id.
            if (this.Anchor() == AnchorType.Comment)
			{
				return 0L;
			}
            return 96906900442913604L;
		}
		internal void SetCachedObjectTypeId(long value)
		{
            this.cachedObjectTypeId = value;
        }
        protected internal virtual IDictionary ParseProperties(IDictionary properties)
        {
            Dictionary<ushort, int> dictionary = new Dictionary<ushort, int>();
            foreach (ushort num in properties.Keys)
            {
                // The cast throws if a value is not a boxed int.
                int num2 = (int)properties[num];
                // The top two bits of each key are masked off for matching, so flagged and plain
                // forms of an id decode alike. Keys handled here are consumed by continue, and all
                // others fall through to the returned dictionary under their full key.
                switch ((int)num & 16383)
                {
                case 4:
                    // Rotation is 16.16 fixed point, so 5898240 reads as 90; WriteProperties
                    // multiplies back by 65536.
                    this.rotation = (float)num2 / 65536f;
                    continue;
                case 127:
                case 511:
                case 831:
                    // The first value seen for a full key wins, and later duplicates are ignored,
                    // including those from a later parse.
                    if (!this.extraProperties.ContainsKey(num))
                    {
                        this.extraProperties.Add(num, num2);
                    }
                    continue;
                case 385:
                    // The value 14811135 is replaced by 80 first. Only the low 16 bits are then
                    // used as a palette index, resolved through the workbook when the shape has
                    // one and through SellaRex2 otherwise.
                    if (num2 == 14811135)
                    {
                        num2 = 80;
                    }
                    this.fillColor = ((this.OwnerSheet != null) && (this.OwnerSheet.Book() != null)) ? this.OwnerSheet.Book().IndexToColor(num2 & 65535) : SellaRex2.IndexToColor(num2 & 65535);
                    continue;
                case 386:
                    this.SetOpacity(num2 & 65535);
                    continue;
                case 387:
                    if (num2 == 14811135)
                    {
                        num2 = 80;
                    }
                    this.fillBackColor = ((this.OwnerSheet != null) && (this.OwnerSheet.Book() != null)) ? this.OwnerSheet.Book().IndexToColor(num2 & 65535) : SellaRex2.IndexToColor(num2 & 65535);
                    continue;
                case 447:
                    this.fillFlags = num2;
                    continue;
                case 448:
                    this.lineColor = ((this.OwnerSheet != null) && (this.OwnerSheet.Book() != null)) ? this.OwnerSheet.Book().IndexToColor(num2 & 65535) : SellaRex2.IndexToColor(num2 & 65535);
                    continue;
                case 459:
                    // The stored width is divided by 635, so 12700 reads as 20, and
                    // WriteProperties multiplies back by 635.
                    this.lineWidth = (float)num2 / 635f;
                    continue;
                case 461:
                    this.lineStyle = (UnderlineStyle)num2;
                    continue;
                case 462:
                    this.lineDash = (DashStyle2)num2;
                    continue;
                }
                // Keys not handled here go back to the caller, which for a subclass means its own
                // decoding loop.
                dictionary.Add(num, num2);
            }
            return dictionary;
        }
        protected internal virtual void WriteProperties(IDictionary properties)
        {
            // Each property is written only when it differs from its default, so a default shape
            // adds only the extra properties.
            if ((double)this.rotation != 0.0)
            {
                properties.Add((ushort)4, (int)Math.Round((double)(this.rotation * 65536f), 0));
            }
            if (this.fillColor != Color.Transparent)
            {
                int num = (this.OwnerSheet != null) && (this.OwnerSheet.Book() != null) ? this.OwnerSheet.Book().ColorToIndex(this.fillColor) : SellaRex2.ColorToIndex(this.fillColor);
                // Color indexes are written with 134217728 ORed in, and the low-16-bit mask drops
                // that bit again when reading.
                properties.Add((ushort)385, num | 134217728);
            }
            if (this.opacity != 65536)
            {
                properties.Add((ushort)386, this.opacity);
            }
            if (this.fillBackColor != Color.Transparent)
            {
                int num2 = (this.OwnerSheet != null) && (this.OwnerSheet.Book() != null) ? this.OwnerSheet.Book().ColorToIndex(this.fillBackColor) : SellaRex2.ColorToIndex(this.fillBackColor);
                properties.Add((ushort)387, num2 | 134217728);
            }
            if (this.fillFlags != 0)
            {
                properties.Add((ushort)447, this.fillFlags);
            }
            // Black is the default line color, so a black line color is never written.
            if (this.lineColor != Color.Black)
            {
                int num3 = (this.OwnerSheet != null) && (this.OwnerSheet.Book() != null) ? this.OwnerSheet.Book().ColorToIndex(this.lineColor) : SellaRex2.ColorToIndex(this.lineColor);
                properties.Add((ushort)448, num3 | 134217728);
            }
            if ((double)this.lineWidth > 0.0)
            {
                properties.Add((ushort)459, (int)Math.Round((double)(this.lineWidth * 635f), 0));
            }
            // Line style and dash are written only alongside a positive width. The dash is written
            // even at its default value, but the style only when it is not None.
            if (((double)this.lineWidth > 0.0) && (this.lineStyle != UnderlineStyle.None))
            {
                properties.Add((ushort)461, (int)this.lineStyle);
            }
            if ((double)this.lineWidth > 0.0)
            {
                properties.Add((ushort)462, (int)this.lineDash);
            }
            // Extra properties kept from reading are appended under their original full keys.
            if (this.extraProperties.Count > 0)
            {
                Dictionary<ushort, int>.KeyCollection keys = this.extraProperties.Keys;
                using (System.Collections.Generic.Dictionary<ushort, int>.KeyCollection.Enumerator enumerator = keys.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ushort num4 = enumerator.Current;
                        properties.Add(num4, this.extraProperties[num4]);
                    }
                }
            }
        }
	}
}
