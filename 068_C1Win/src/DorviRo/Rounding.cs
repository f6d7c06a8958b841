using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Radius of rounding for rectangle corners.
    /// </summary>
    [TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    public class Rounding
    {
        /// <summary>
        /// The wrapper keeps no radius values of its own; every property reads and writes the
        /// border of this shared style, so changes show at once in the chart and in every other
        /// wrapper over the same style.
        /// </summary>
        C1.Win.DorviRoBase.baseChartStyle m_style;
        internal Rounding( C1.Win.DorviRoBase.baseChartStyle style)
        {
            m_style = style;
        }

        /// <summary>
        /// Gets or sets the radius of rounding for all corners of rectangle.
        /// </summary>
        [RefreshProperties(RefreshProperties.All),
            Localized("Gets or sets the radius of rounding for all corners of rectangle.")]
        public int All
        {
            // The stored radius is cast to int on read, so any fractional part is dropped, for
            // example 4.7 reads back as 4.
            get { return (int) (m_style.Border.RadAll); }
            // RefreshProperties.All makes the property grid requery every corner after this setter
            // runs, since setting All can change the values shown for the four single corners.
            set { m_style.Border.RadAll = value; }
        }

        /// <summary>
        /// Gets or sets the radius of rounding for left top corner of rectangle.
        /// </summary>
        [RefreshProperties(RefreshProperties.All),
            Localized("Gets or sets the radius of rounding for left top corner of rectangle.")]
        public int LeftTop
        {
            get { return (int) (m_style.Border.RadLeftTop); }
            set { m_style.Border.RadLeftTop = value; }
        }

        /// <summary>
        /// Gets or sets the radius of rounding for left bottom corner of rectangle.
        /// </summary>
        [RefreshProperties(RefreshProperties.All),
            Localized("Gets or sets the radius of rounding for left bottom corner of rectangle.")]
        public int LeftBottom
        {
            get { return (int)(m_style.Border.RadLeftBottom); }
            set { m_style.Border.RadLeftBottom = value; }
        }

        /// <summary>
        /// Gets or sets the radius of rounding for right top corner of rectangle.
        /// </summary>
        [RefreshProperties(RefreshProperties.All),
            Localized("Gets or sets the radius of rounding for right top corner of rectangle.")]
        public int RightTop
        {
            get { return (int)(m_style.Border.RadRightTop); }
            set { m_style.Border.RadRightTop = value; }
        }

        /// <summary>
        /// Gets or sets the radius of rounding for right bottom corner of rectangle.
        /// </summary>
        [RefreshProperties(RefreshProperties.All),
            Localized("Gets or sets the radius of rounding for right bottom corner of rectangle.")]
        public int RightBottom
        {
            get { return (int)(m_style.Border.RadRightBottom); }
            set { m_style.Border.RadRightBottom = value; }
        }

        /// <summary>
        /// Corners are listed clockwise from the left top, not in property order, for example
        /// "4,4,0,0" means only the top corners are rounded.
        /// </summary>
        public override string ToString(){
            return string.Format("{0},{1},{2},{3}",this.LeftTop,this.RightTop,this.RightBottom,this.LeftBottom);
        }
    }

}
