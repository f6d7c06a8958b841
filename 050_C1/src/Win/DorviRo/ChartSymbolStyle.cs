/*
 * Holds the settings for the symbol drawn at chart data points: shape, size, fill color, outline
 * color and outline width. Each public setter validates or stores its value and then calls
 * NotifyChanges, which forwards to the iNotifyChanges owner given to the constructor or to
 * setNotifyChanges, if there is one. Clone and Copy duplicate the values but not the owner link.
 * The modified flags record that Color, OutlineColor or Shape was assigned through its property.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Design;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// It defines the symbol style.
    /// </summary>
    [TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    public class ChartSymbolStyle : System.ICloneable
    {
        #region Internal properties & methods
        /// <summary>
        /// The Shape setter also sets m_shapeModified.
        /// </summary>
        internal SymbolShapeEnum m_shape = SymbolShapeEnum.Circle;
        internal iNotifyChanges m_notify = null;
        /// <summary>
        /// Both Color and OutlineColor set this flag, so assigning either one marks it.
        /// </summary>
        internal bool m_colorModified = false;
        internal bool m_shapeModified = false;

        /// <summary>
        /// As an explicit interface member this is reachable only through ICloneable; the copy
        /// keeps the modified flags but has no owner.
        /// </summary>
        object System.ICloneable.Clone()
        {
            ChartSymbolStyle cls = new ChartSymbolStyle();
            cls.m_color = this.m_color;
            cls.m_color2 = this.m_color2;
            cls.m_defColor = this.m_defColor;
            cls.m_defColor2 = this.m_defColor2;
            cls.m_colorModified = this.m_colorModified;
            cls.m_shape = this.m_shape;
            cls.m_shapeModified = this.m_shapeModified;
            cls.m_size = this.m_size;
            cls.m_size2 = this.m_size2;
            return cls;
        }
        
        /// <summary>
        /// Backs Size; its setter keeps the value in the range 0 to 1000.
        /// </summary>
        private int m_size = 5;
        /// <summary>
        /// Backs OutlineWidth, with the same 0 to 1000 range.
        /// </summary>
        private int m_size2 = 1;
        internal Color m_color = Color.Empty;
        internal Color m_color2 = Color.Empty;
        /// <summary>
        /// The default colors follow every Color and OutlineColor assignment.
        /// </summary>
        internal Color m_defColor = Color.Empty;
        internal Color m_defColor2 = Color.Empty;

        /// <summary>
        /// Construct a new symbol style.
        /// </summary>
        public ChartSymbolStyle() { }

        /// <summary>
        /// Construct a new symbol style.
        /// </summary>
        internal ChartSymbolStyle(iNotifyChanges notify)
        {
            m_notify = notify;
        }

        internal void setNotifyChanges(iNotifyChanges notify)
        {
            m_notify = notify;
        }
        /// <summary>
        /// Without an owner this does nothing.
        /// </summary>
        internal virtual void NotifyChanges()
        {
            if (null != m_notify)
                m_notify.NotifyChanges();
        }

        /// <summary>
        /// Takes over the values of ss but keeps this instance's owner and raises no notification.
        /// </summary>
        internal void Copy(ChartSymbolStyle ss)
        {
            m_color = ss.m_color;
            m_color2 = ss.m_color2;
            m_defColor = ss.m_defColor;
            m_defColor2 = ss.m_defColor2;
            m_shape = ss.m_shape;
            m_size = ss.m_size;
            m_size2 = ss.m_size2;
        }

        #endregion Internal properties & methods

        #region Public Properties
        /// <summary>
        /// Gets or sets the size of the data point symbol.
        /// </summary>
        [C1Description("Gets or sets the size of the data point symbol")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(5)]
        [System.Xml.Serialization.XmlAttribute]
        public int Size
        {
            get { return m_size; }
            set
            {
                // Negative values clamp to 0 but values above 1000 are ignored: -3 stores 0 and
                // notifies, while 1200 leaves the size unchanged and does not notify.
                if (value < 0) value = 0;
                if (value > 1000) return;
                m_size = value;
                NotifyChanges();
            }
        }
        /// <summary>
        /// Gets or sets outline width of the data point symbol.
        /// </summary>
        [C1Description("Gets or sets the outline width of the data point symbol")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(1)]
        [System.Xml.Serialization.XmlAttribute]
        public int OutlineWidth
        {
            get { return m_size2; }
            set
            {
                // Clamps and ignores values the same way as Size.
                if (value < 0) value = 0;
                if (value > 1000) return;
                m_size2 = value;
                NotifyChanges();
            }
        }
        /// <summary>
        /// Gets or sets the color of the data point symbol.
        /// </summary>
        [C1Description("Gets or sets the color of the data point symbol")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute]
        public Color Color
        {
            get { return m_color; }
            set
            {
                m_color = value;
                m_defColor = value;
                m_colorModified = true;
                NotifyChanges();
            }
        }
        
        /// <summary>
        /// Gets or sets the outline color of the data point symbol.
        /// </summary>
        [C1Description("Gets or sets the outline color of the data point symbol")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute]
        public Color OutlineColor
        {
            get { return m_color2; }
            set
            {
                m_color2 = value;
                m_defColor2 = value;
                m_colorModified = true;
                NotifyChanges();
            }
        }

        /// <exclude/>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOutlineColor()
        {
            // OutlineColor is written out only when it is not Color.Empty.
            return !m_color2.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the shape of the data point symbol.
        /// </summary>
        [C1Description("Gets or sets the shape of the data point symbol")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute]
        public SymbolShapeEnum Shape
        {
            get { return m_shape; }
            set
            {
                // The flag is set even when the new shape equals the old one.
                m_shape = value;
                m_shapeModified = true;
                NotifyChanges();
            }
        }       
        #endregion

        #region ToString()
        /// <summary>
        /// Return a string representing the chart symbol style
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Example: "Circle, Color [Blue], 5 pixel"; the outline color and width are left out.
            return m_shape.ToString() + ", " +
                m_color.ToString() + ", " +
                m_size.ToString() + " pixel";
        }
        #endregion
    }
}
