/*
 * Holds the settings for drawing a chart line (pattern, color, thickness, join and miter limit)
 * and turns them into a GDI+ Pen through _createPen. Each public setter stores its value and then
 * calls NotifyChanges, which forwards to the iNotifyChanges owner given to the constructor or to
 * setNotifyChanges, if there is one. Clone and Copy duplicate the drawing values but not the owner
 * link. m_limitedProps switches to a reduced form: ToString leaves out the join and miter limit,
 * and GetHiddenProperties returns their names.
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
    /// It defines a line style.
    /// </summary>
    [TypeConverter(typeof(C1.Win.DorviRoBase.HiddenPropsTypeConverter))]
    public class ChartLineStyle : System.ICloneable
    {
        #region Internal properties & methods
        /// <summary>
        /// Its numeric value is reinterpreted as a DashStyle in _createPen; None yields no pen
        /// there.
        /// </summary>
        internal LinePatternEnum m_pattern = LinePatternEnum.Solid;
        /// <summary>
        /// With a null owner, property changes are reported to nobody.
        /// </summary>
        internal iNotifyChanges m_notify = null;
        /// <summary>
        /// Becomes true on any Color assignment and is carried over by Clone.
        /// </summary>
        internal bool m_colorModified = false;
        /// <summary>
        /// Pattern is serialized only when it differs from this value.
        /// </summary>
        internal LinePatternEnum m_defaultPattern = LinePatternEnum.Solid;
        internal System.Drawing.Drawing2D.LineJoin m_lineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
        /// <summary>
        /// When true, LineJoin and MiterLimit are reported as hidden and left out of ToString.
        /// </summary>
        internal bool m_limitedProps = false;

        /// <summary>
        /// As an explicit interface member this is reachable only through ICloneable; the copy has
        /// no owner, so its own changes notify nobody.
        /// </summary>
        object System.ICloneable.Clone()
        {
            ChartLineStyle cls = new ChartLineStyle();
            cls.m_color = this.m_color;
            cls.m_defColor = this.m_defColor;
            cls.m_colorModified = this.m_colorModified;
            cls.m_pattern = this.m_pattern;
            cls.m_thickness = this.m_thickness;
            cls.m_miterLimit = this.m_miterLimit;
            cls.m_lineJoin = this.m_lineJoin;
            cls.m_limitedProps = this.m_limitedProps;
            return cls;
        }

        /// <summary>
        /// The Thickness setter keeps this in the range 0 to 1000.
        /// </summary>
        internal int m_thickness = 1;
        internal Color m_color = Color.Empty;
        internal Color m_defColor = Color.Empty;
        /// <summary>
        /// 10 matches the DefaultValue on MiterLimit, so the default is not written out.
        /// </summary>
        internal float m_miterLimit = 10f;

        /// <summary>
        /// Construct a new line style.
        /// </summary>
        public ChartLineStyle() { }

        /// <summary>
        /// Construct a new line style.
        /// </summary>
        internal ChartLineStyle(iNotifyChanges notify)
        {
            m_notify = notify;
        }

        /// <summary>
        /// Lets an owner be attached after construction, for example to a copy made by Clone, which
        /// has none.
        /// </summary>
        internal void setNotifyChanges(iNotifyChanges notify)
        {
            m_notify = notify;
        }

        internal virtual void NotifyChanges()
        {
            if (null != m_notify)
                m_notify.NotifyChanges();
        }

        /// <summary>
        /// Takes over the drawing values of ls but keeps this instance's owner and raises no
        /// notification.
        /// </summary>
        internal void Copy(ChartLineStyle ls)
        {
            m_color = ls.m_color;
            m_defColor = ls.m_defColor;
            m_pattern = ls.m_pattern;
            m_thickness = ls.m_thickness;
            m_lineJoin = ls.m_lineJoin;
            m_miterLimit = ls.m_miterLimit;
            m_limitedProps = ls.m_limitedProps;
        }
        #endregion

        #region Public Properties
        /// <summary> 
		/// Gets or sets the thickness of the line.
		/// </summary>
		[C1Description("Gets or sets the thickness of the line")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(1)]
        public int Thickness
        {
            get { return m_thickness; }
            set
            {
                // Out-of-range values are ignored without notification: setting 1500 leaves the
                // old thickness in place.
                if (value < 0 || value > 1000) return;
                m_thickness = value;
                NotifyChanges();
            }
        }

        /// <summary> 
		/// Get or sets the color of the line.
		/// </summary>
		[C1Description("Gets or sets the color of the line")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute]
        public virtual Color Color
        {
            get { return m_color; }
            set
            {
                // Each assignment also overwrites the default color and marks the color as
                // modified, even when the value is Color.Empty.
                m_color = value;
                m_defColor = value;
                m_colorModified = true;
                NotifyChanges();
            }
        }

        /// <summary> 
		/// Gets or sets the pattern of the line.
		/// </summary>
		[C1Description("Gets or sets the pattern of the line")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [System.Xml.Serialization.XmlAttribute]
        public virtual LinePatternEnum Pattern
        {
            get { return m_pattern; }
            set
            {
                m_pattern = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the joining style of the drawn line segments.
        /// </summary>
        [C1Description("Gets or sets the joining style of the drawn line segments")]
        [DefaultValue(LineJoin.Miter)]
        [System.Xml.Serialization.XmlAttribute]
        public virtual LineJoin LineJoin
        {
            get { return m_lineJoin; }
            set
            {
                m_lineJoin = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the miter limit of the joints of the drawn line.
        /// </summary>
        [C1Description("Gets or sets the miter limit of the joints of the drawn line")]
        [DefaultValue(10f)]
        [System.Xml.Serialization.XmlAttribute]
        public virtual float MiterLimit
        {
            get { return m_miterLimit; }
            set
            {
                m_miterLimit = value;
                NotifyChanges();
            }
        }

        /// <exclude/>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePattern()
        {
            // Found by name by designer and XML serialization.
            return m_pattern != m_defaultPattern;
        }


        /// <exclude/>
        internal virtual Pen _createPen(bool transIfNull)
        {
            Pen p = null;
            // With None, no pen is made unless transIfNull asks for a transparent pen of width 1,
            // so the caller can draw without checking for null.
            if (m_pattern.Equals(LinePatternEnum.None))
            {
                if (transIfNull)
                {
                    p = new Pen(Color.Transparent);
                }
            }
            else
            {
                p = new Pen(m_color, m_thickness);
                // Each pattern other than None maps to the DashStyle with the same numeric value.
                p.DashStyle = (System.Drawing.Drawing2D.DashStyle)m_pattern;
                // Reads the virtual properties rather than the fields, so subclass overrides apply
                // to the pen.
                p.LineJoin = LineJoin;
                p.MiterLimit = MiterLimit;
            }
            return p;
        }

        /// <exclude/>
        internal virtual Pen _createPen()
        {
            // Returns null when the pattern is None.
            return _createPen(false);
        }
        #endregion

        #region ToString()

        /// <summary>
        /// Return a string representing the chart line style
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Example: a red, 2-pixel solid line gives "Solid, Color [Red], 2 pixel, Miter, 10".
            string s = m_pattern.ToString() + ", " +
                m_color.ToString() + ", " +
                m_thickness.ToString() + " pixel";
            if (!m_limitedProps)
                s += ", " + LineJoin.ToString() + ", " + MiterLimit.ToString();
            return s;
        }
        #endregion

        /// <summary>
        /// Returns string array with hidden properties names
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string[] GetHiddenProperties()
        {
            // Returns null, not an empty array, when nothing is hidden.
            string[] ss = null;
            if (m_limitedProps)
            {
                ss = new string[] { "LineJoin", "MiterLimit" };
            }
            return ss;
        }

    }
}
