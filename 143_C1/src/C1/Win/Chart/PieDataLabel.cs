using System.ComponentModel;
using System.ComponentModel.Design;
using DorviRo;

namespace C1.Win.Chart
{
    /// <summary>
    /// Defines the data labels style for the pie
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PieDataLabel : DataLabelBase, IPieDataLabel
    {
        PieLabelPosition _position;
        PieLabelOverlapping _overlapping;

        /// <summary>
        /// Only the pie chart creates these labels; the null passed to the base stands in for the
        /// series argument, so the label belongs to the whole chart.
        /// </summary>
        internal PieDataLabel(FlexPie chart)
            : base(chart, null)
        {
        }
        /// <summary>
        /// Indicates the position of the <see cref="Content"/> relative to the pie.
        /// Available when the content is set to one of the following <see cref="DataLabelContent"/>:
        ///			- <see cref="DataLabelContent.SeriesName"/>
        ///			- <see cref="DataLabelContent.PointName"/>.
        /// </summary>
        public PieLabelPosition Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Assigning the current value again triggers no redraw; only a real change calls
                // Invalidate.
                if (_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Indicates how to display data labels that overlap on a doughnut or pie chart. 
        /// Available when the content is set to one of the following <see cref="DataLabelContent"/>:
        ///			- <see cref="DataLabelContent.SeriesName"/>
        ///			- <see cref="DataLabelContent.PointName"/>.
        /// </summary>
        public PieLabelOverlapping Overlapping
        {
            get
            {
                return _overlapping;
            }
            set
            {
                // Same guard as Position: an unchanged overlapping mode leaves the chart
                // untouched.
                if (_overlapping != value)
                {
                    _overlapping = value;
                    Invalidate();
                }
            }
        }
    }
}
