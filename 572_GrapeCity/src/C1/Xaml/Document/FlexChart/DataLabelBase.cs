using System;
using DorviRo;
using Windows.UI;

namespace C1.Xaml.Document.FlexChart
{
    /// <summary>Represents base class for the FlexChart's data labels.</summary>
    /// <remarks>This class is under development and may be changed.</remarks>
    public abstract class DataLabelBase : OwnedObject, IStyleProvider
    {
        /// <summary>
        /// By default a label has no border, no connecting line and zero offset.
        /// </summary>
        private const bool c_DefBorder = false;
        private const bool c_DefConnectingLine = false;
        private const double c_DefOffset = 0;

        private string _content;
        private bool _border = c_DefBorder;
        private bool _connectingLine = c_DefConnectingLine;
        private double _offset = c_DefOffset;
        private ChartStyle _style = new ChartStyle();
        private ChartStyle _borderStyle = new ChartStyle();

        /// <summary>Copies parameters from another DataLabelBase object.</summary>
        /// <param name="source">
        /// Object that is the source of values.
        /// </param>
        public override void AssignFrom(object source)
        {
            // A source that is not a DataLabelBase, including null, is ignored and this label
            // stays unchanged.
            DataLabelBase src = source as DataLabelBase;
            if (src == null)
            {
                return;
            }

            _content = src._content;
            _border = src._border;
            _connectingLine = src._connectingLine;
            _offset = src._offset;
            // Styles are copied into the existing instances, so Style and BorderStyle references
            // already held by callers stay valid. Owner is not copied.
            _style.AssignFrom(src._style);
            _borderStyle.AssignFrom(src._borderStyle);
        }

        /// <summary>Gets the chart this DataLabelBase belongs to.</summary>
        public new ChartBase Owner
        {
            get
            {
                // Only a ChartBase can be assigned through this setter, so the cast holds for
                // owners set here.
                return (ChartBase)base.Owner;
            }
            internal set
            {
                base.Owner = value;
            }
        }

        /// <summary>Gets or sets the text content of the label. The text to be displayed is determined by an optional format applied to the content.</summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }

        /// <summary>Gets or sets whether the text is surrounded by the border.</summary>
        public bool Border
        {
            get
            {
                return _border;
            }
            set
            {
                _border = value;
            }
        }

        /// <summary>Gets or sets whether a line should be drawn connecting the label position to its position in the series.</summary>
        /// <remarks>Connecting lines are typically displayed if the label's position has been adjusted to resolve overlapping.</remarks>
        public bool ConnectingLine
        {
            get
            {
                return _connectingLine;
            }
            set
            {
                _connectingLine = value;
            }
        }

        /// <summary>Gets or sets the distance from the data point at which the label is displayed.</summary>
        /// <remarks>Positive and negative values are supported.</remarks>
        public double Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
            }
        }

        /// <summary>Gets the style of the data label text.</summary>
        public ChartStyle Style
        {
            get
            {
                return _style;
            }
        }

       
        /// <summary>Gets the data label border style.</summary>
        public ChartStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
        }

        #region IStyleProvider

        /// <summary>
        /// The label style is combined with the owning chart's style, so Owner must be set. A null
        /// Owner throws NullReferenceException. Only the exact, case-sensitive name "Border"
        /// selects the border style. Any other name, including null, gets the text style.
        /// </summary>
        _Style IStyleProvider.GetStyle(String name)
        {
            if (name == "Border")
                return _borderStyle.ToStyle().Combine(((IStyleProvider)Owner).GetStyle(null));
            return _style.ToStyle().Combine(((IStyleProvider)Owner).GetStyle(null));
        }

        void IStyleProvider.SetStyle(_Style style, String name)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
