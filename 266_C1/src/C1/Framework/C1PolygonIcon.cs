using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

namespace C1.Framework
{
    /// <summary>
    /// Defines a vector icon that is drawn as a polygon.
    /// </summary>
    public class C1PolygonIcon : C1VectorIcon
    {
        /// <summary>
        /// Holds the caller's array itself; the setter compares by reference, so editing an element
        /// in place raises no change notification.
        /// </summary>
        private PointF[] _pointfArr;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PolygonIcon"/> class.
        /// </summary>
        public C1PolygonIcon()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PolygonIcon"/> class for the specified key.
        /// </summary>
        /// <param name="key">The key of the icon.</param>
        public C1PolygonIcon(string key) : base(key)
        {
        }

        /// <summary>
        /// Array of polygon control points.
        /// </summary>
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PointF[] Points
        {
            get
            {
                return _pointfArr;
            }
            set
            {
                // Reference comparison only: assigning a new array with the same points still
                // raises "Points".
                if (_pointfArr != value)
                {
                    _pointfArr = value;
                    OnPropertyChanged("Points");
                }
            }
        }

        private bool _isClosed = true;
        /// <summary>
        /// Gets or sets whether polygon should be closed.
        /// </summary>
        /// <remarks>
        /// Important: <see cref="Points"/> Array should have more than two elements for polygon to close.
        /// Otherwise polygon will be drawn <see cref="System.Drawing.Graphics.DrawLines(Pen, PointF[])"/> method.
        /// </remarks>
        [DefaultValue(true)]
        public bool IsClosed
        {
            get
            {
                return _isClosed;
            }
            set
            {
                if (_isClosed != value)
                {
                    _isClosed = value;
                    OnPropertyChanged("IsClosed");
                }
            }
        }

        /// <summary>
        /// Saves the current <see cref="C1PolygonIcon"/> to <see cref="XmlWriter"/> for serialization.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> to save <see cref="C1PolygonIcon"/>.</param>
        public override void WriteXml(XmlWriter writer)
        {
            // Points are not written, so a polygon icon read back from this XML has no points.
            writer.WriteStartElement("polygonIcon");
            XmlUtil.Write(writer, "allowSmoothing", AllowSmoothing, true);
            XmlUtil.Write(writer, "isClosed", IsClosed, true);
            // Colours are written as eight hex digits of the ARGB value so that alpha survives;
            // ReadXml parses them with AllowHexSpecifier.
            if (!IsEmptyColor)
                writer.WriteAttributeString("color0x", Color.ToArgb().ToString("X8"));
            if (!IsEmptyBackColor)
                writer.WriteAttributeString("backColor0x", BackColor.ToArgb().ToString("X8"));
            // Empty and Transparent strokes are both left out, so either reads back as the
            // property's default.
            if (Stroke != System.Drawing.Color.Empty && Stroke != System.Drawing.Color.Transparent)
                writer.WriteAttributeString("stroke0x", Stroke.ToArgb().ToString("X8"));
            // Each call passes a default value; ReadXml uses the same defaults, so a value equal
            // to its default can be left out of the XML without changing the result.
            XmlUtil.Write(writer, "key", Key, string.Empty);
            XmlUtil.Write(writer, "size", Size, Size.Empty);
            XmlUtil.Write(writer, "padding", Padding, Thickness.Empty);
            XmlUtil.Write(writer, "viewBox", ViewBox, Rectangle.Empty);
            XmlUtil.Write(writer, "strokeThickness", StrokeThickness, 0f);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Loads the <see cref="C1Icon"/> from xml node.
        /// </summary>
        /// <param name="node">The <see cref="XmlNode"/> contains the XML data for <see cref="C1Icon"/>.</param>
        /// <seealso cref="XmlNode"/>
        /// <seealso cref="XmlElement"/>
        public override void ReadXml(XmlNode node)
        {
            // An empty or missing key leaves the current Key untouched rather than clearing it.
            string s = XmlUtil.Read(node, "key", string.Empty);
            if (s.Length > 0)
                Key = s;
            s = XmlUtil.Read(node, "color0x", string.Empty);
            if (s.Length > 0)
                Color = Color.FromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
            s = XmlUtil.Read(node, "backColor0x", string.Empty);
            if (s.Length > 0)
                BackColor = Color.FromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
            s = XmlUtil.Read(node, "stroke0x", string.Empty);
            if (s.Length > 0)
                Stroke = Color.FromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
            // Unlike key and colours, these properties are always assigned, so missing attributes
            // reset them to their defaults.
            Size = XmlUtil.Read(node, "size", Size.Empty);
            Padding = XmlUtil.Read(node, "padding", Thickness.Empty);
            ViewBox = XmlUtil.Read(node, "viewBox", Rectangle.Empty);
            AllowSmoothing = XmlUtil.Read(node, "allowSmoothing", true);
            IsClosed = XmlUtil.Read(node, "isClosed", true);
            StrokeThickness = XmlUtil.Read(node, "strokeThickness", 0);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance. 
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            // The array is copied so the clone and the source don't share point storage; PointF is
            // a struct, so the copy is deep.
            PointF[] pointf = Points;
            if (pointf != null)
                pointf = (PointF[])pointf.Clone();
            return new C1PolygonIcon
            {
                Color = Color,
                BackColor = BackColor,
                Key = Key,
                Padding = Padding,
                Size = Size,
                ViewBox = ViewBox,
                AllowSmoothing = AllowSmoothing,
                IsClosed = IsClosed,
                Points = pointf,
                Stroke = Stroke,
                StrokeThickness = StrokeThickness
            };
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            C1PolygonIcon icon = obj as C1PolygonIcon;
            if (icon == null)
                return false;
            // Points compare by array reference, so two icons with equal but separate point
            // arrays, such as an icon and its Clone, are not equal.
            return Color.Equals(icon.Color) && (Key == null && icon.Key == null || Key != null && Key.Equals(icon.Key)) && Padding.Equals(icon.Padding) && Size.Equals(icon.Size) && BackColor.Equals(icon.BackColor) && ViewBox.Equals(icon.ViewBox) && AllowSmoothing.Equals(icon.AllowSmoothing) && IsClosed.Equals(icon.IsClosed) && (Points == null ? icon.Points == null : Points.Equals(icon.Points)) && Stroke.Equals(icon.Stroke) && StrokeThickness.Equals(icon.StrokeThickness);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns> A hash code for the current object. </returns>
        public override int GetHashCode()
        {
            // Uses the base hash although Equals is overridden, so equal icons can hash
            // differently and hash-based lookups may miss them.
            return base.GetHashCode();
        }
    }
}
