/*
 * Abstract base for shapes placed on a worksheet. It holds two corner points, rotation, line
 * width, color, placement and alignment, plus a name, text, tag and the owning sheet.
 * ReadProperties and WriteProperties map rotation and the line settings to and from a dictionary
 * of ushort keys and int values, and writing skips values left at their defaults. Subclasses
 * supply visibility, lock state and the objects returned by GetHandle and GetGeometry. Duplicate
 * makes a shallow copy that is detached from its sheet.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.ZenraFen
{
    internal abstract class GraphicShape : ICloneable
    {
        public abstract bool IsVisible();

        internal abstract ExcelFunction GetHandle();

        internal abstract CompressionLevel GetGeometry();

        internal abstract bool IsLocked();

        internal GraphicShape()
        {
            // The default is black because WriteProperties leaves out a black line color, so a
            // shape read back without that key stays black.
            this.lineColor = Color.Black;
            // Index starts at -1 until it is assigned through the internal field.
            this.Index = -1;
        }

        internal GraphicShape(Worksheet worksheet) : this()
        {
            this.Sheet = worksheet;
        }

        object ICloneable.Clone()
        {
            return this.Duplicate();
        }

        public int GetIndex()
        {
            return this.Index;
        }

        public int GetLevel()
        {
            return this.Level;
        }

        public int GetDepth()
        {
            return this.Depth;
        }

        public Worksheet GetWorksheet()
        {
            return this.Sheet;
        }

        public Workbook GetDocument()
        {
            // A shape with no sheet, such as one returned by Duplicate, has no workbook either.
            if (this.Sheet != null)
            {
                return this.Sheet.GetWorkbook();
            }
            return null;
        }

        public Rectangle GetBounds()
        {
            // The two corners may be stored in either order, so the smaller coordinates become the
            // origin and the size is always non-negative. For example, topLeft (10,20) and
            // bottomRight (4,30) give Rectangle(4,20,6,10).
            Point point = new Point(Math.Min(this.topLeft.X, this.bottomRight.X), Math.Min(this.topLeft.Y, this.bottomRight.Y));
            int height = Math.Abs(this.topLeft.Y - this.bottomRight.Y);
            int width = Math.Abs(this.topLeft.X - this.bottomRight.X);
            return new Rectangle(point.X, point.Y, width, height);
        }

        public float GetRotation()
        {
            return this.rotation;
        }

        public void SetRotation(float value)
        {
            this.rotation = value;
        }

        public float GetLineWidth()
        {
            return this.lineWidth;
        }

        public void SetLineWidth(float value)
        {
            this.lineWidth = value;
        }

        public Color GetLineColor()
        {
            return this.lineColor;
        }

        public void SetLineColor(Color value)
        {
            this.lineColor = value;
        }

        public CellType GetPlacement()
        {
            return this.placement;
        }

        public void SetPlacement(CellType value)
        {
            this.placement = value;
        }

        public s GetAlignment()
        {
            return this.alignment;
        }

        public void SetAlignment(s value)
        {
            this.alignment = value;
        }

        public string GetName()
        {
            // Null is reported as empty so callers never get a null name.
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

        internal object GetTag()
        {
            return this.tag;
        }

        internal void SetTag(object value)
        {
            this.tag = value;
        }

        internal Point GetTopLeft()
        {
            return this.topLeft;
        }

        internal void SetTopLeft(Point value)
        {
            this.topLeft = value;
        }

        internal Point GetBottomRight()
        {
            return this.bottomRight;
        }

        internal void SetBottomRight(Point value)
        {
            this.bottomRight = value;
        }

        internal string GetText()
        {
            if (this.text == null)
            {
                return "";
            }
            return this.text;
        }

        internal void SetText(string value)
        {
            this.text = value;
        }

        internal ExportOptions GetFormat()
        {
            return this.format;
        }

        internal void SetFormat(ExportOptions value)
        {
            this.format = value;
        }

        internal Record GetProtection()
        {
            return this.protection;
        }

        internal void SetProtection(Record value)
        {
            this.protection = value;
        }

        public virtual GraphicShape Duplicate()
        {
            // MemberwiseClone is shallow, so tag, format and protection still point to the same
            // objects as the original. Clearing Sheet leaves the copy unattached, so GetDocument
            // returns null for it.
            GraphicShape shape = (GraphicShape)base.MemberwiseClone();
            shape.Sheet = null;
            return shape;
        }

        protected internal virtual void ReadProperties(IDictionary properties)
        {
            // The foreach casts each key to ushort and each value to int, so any other boxed type
            // throws InvalidCastException.
            foreach (ushort key in properties.Keys)
            {
                int num = (int)properties[key];
                // Masking with 16383 keeps only the low 14 bits, so 16388 (16384 + 4) is read as
                // key 4.
                int num2 = key & 16383;
                switch (num2)
                {
                    case 4:
                        // Rotation is stored as a fixed-point value scaled by 65536, so 2949120
                        // reads back as 45.
                        this.rotation = (float)num / 65536f;
                        break;
                    case 448:
                        // Only the low 16 bits of the value are used as the color index.
                        this.lineColor = XlStyle.ColorFromIndex(num & 65535);
                        break;
                    case 459:
                        this.lineWidth = (float)num / 635f;
                        break;
                    case 460:
                        break;
                    case 461:
                        this.placement = (CellType)num;
                        break;
                    case 462:
                        this.alignment = (s)num;
                        break;
                }
            }
        }

        protected internal virtual void WriteProperties(IDictionary properties)
        {
            if (this.rotation != 0f)
            {
                // Each Add call throws if the dictionary already has that key, so the dictionary
                // should not already hold these ids. Rotation 45 is written as 2949120.
                properties.Add((ushort)4, (int)Math.Round((double)(this.rotation * 65536f), 0));
            }
            if (this.lineColor != Color.Black)
            {
                int value = XlStyle.ColorToIndex(this.lineColor);
                // The color index is written with bit 27 set, and ReadProperties drops that bit
                // again by masking to 16 bits.
                properties.Add((ushort)448, value | 134217728);
            }
            if (this.lineWidth > 0f)
            {
                // Math.Round uses round-half-to-even by default, so width 1.5 gives 952.5 and is
                // written as 952.
                properties.Add((ushort)459, (int)Math.Round((double)(this.lineWidth * 635f), 0));
            }
            // Placement is written only when a line width is written and placement is not the enum
            // default.
            if (this.lineWidth > 0f && this.placement != default(CellType))
            {
                properties.Add((ushort)461, (int)this.placement);
            }
            // Alignment is written whenever width is positive, even if it holds its default value.
            if (this.lineWidth > 0f)
            {
                properties.Add((ushort)462, (int)this.alignment);
            }
        }

        /// <summary>
        /// Sheet is null after Duplicate, until it is set again through this internal field.
        /// </summary>
        internal Worksheet Sheet;

        internal int Index;

        internal int Level;

        internal int Depth;

        private Point topLeft;

        private Point bottomRight;

        private object tag;

        private float rotation;

        private string name;

        private ExportOptions format;

        private float lineWidth;

        private Color lineColor;

        private CellType placement;

        private s alignment;

        private string text;

        private Record protection;
    }
}
