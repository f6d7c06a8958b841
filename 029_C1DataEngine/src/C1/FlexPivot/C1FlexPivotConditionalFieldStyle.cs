using System;
using System.Globalization;
using System.ComponentModel;
using System.Xml;

namespace C1.FlexPivot
{
    /// <summary>
    /// Represents a set of conditional styles associated with a field.
    /// </summary>
    public class C1FlexPivotConditionalFieldStyle : C1FlexPivotFieldStyle
    {
        //---------------------------------------------------------------
        #region ** fields

        ConditionType _type;
        /// <summary>
        /// The threshold is an absolute cell value, or a fraction from 0 to 1 of the min-to-max
        /// range, depending on ConditionType.
        /// </summary>
        double _value;
        /// <summary>
        /// True when the style marks high values, false when it marks low values. It is set only at
        /// construction.
        /// </summary>
        bool _high;

        #endregion

        //---------------------------------------------------------------
        #region ** ctor

        internal C1FlexPivotConditionalFieldStyle(C1FlexPivotField field, bool high)
            : base(field)
        {
            _high = high;
        }

        //---------------------------------------------------------------
        #endregion

        //---------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets the type of condition used to apply the style.
        /// </summary>
        public ConditionType ConditionType
        {
            get { return _type; }
            set
            {
                if (value != _type)
                {
                    _type = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the value for the conditional style.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                if (value != _value)
                {
                    _value = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        //---------------------------------------------------------------
        #region ** implementation

        /// <summary>
        /// Gets a value indicating whether this conditional style is empty.
        /// </summary>
        [Browsable(false)]
        public override bool IsEmpty
        {
            get
            {
                // With no condition type the style never applies, even if it has colours.
                return this.ConditionType == ConditionType.NotSet || base.IsEmpty;
            }
        }

        /// <summary>
        /// Determines whether this conditional formatting applies to a given cell value.
        /// </summary>
        /// <param name="value">The value of the cell.</param>
        /// <param name="min">The minimum value in the range.</param>
        /// <param name="max">The maximum value in the range.</param>
        /// <returns>A value indicating whether this style applies to the given cell.</returns>
        public bool AppliesTo(double value, double min, double max)
        {
            if (!IsEmpty)
            {
                switch (this.ConditionType)
                {
                    case ConditionType.Absolute:
                        // Absolute comparisons are strict: a value equal to the threshold does not
                        // match.
                        return _high
                            ? value > Value
                            : value < Value;
                    case ConditionType.Percentage:
                        // A range with no spread (max equal to min) would divide by zero, so it
                        // never matches. Percentage comparisons include the boundary. With min 0,
                        // max 200 and value 150, the fraction is 0.75, which matches a high
                        // threshold of 0.75.
                        if (max > min)
                        {
                            double percentage = (value - min) / (max - min);
                            return _high
                                ? percentage >= Value
                                : percentage <= Value;
                        }
                        break;
                }
            }
            return false;
        }

        #endregion

        //---------------------------------------------------------------
        #region ** persistence

        /// <summary>
        /// Saves the style to an XmlElement.
        /// </summary>
        /// <param name="xw">XmlWriter used to write the XML data.</param>
        protected override void SaveAttributes(XmlWriter xw)
        {
            base.SaveAttributes(xw);

            // Written as the enum name; it is read back with case-insensitive parsing.
            xw.WriteAttributeString("type", this.ConditionType.ToString());
            // The invariant culture keeps a dot decimal separator, so round-trips do not depend on
            // the locale.
            xw.WriteAttributeString("value", this.Value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Loads the style from an XmlElement.
        /// </summary>
        /// <param name="xr">XmlReader used to read the XML data.</param>
        protected override void LoadAttributes(XmlReader xr)
        {
            base.LoadAttributes(xr);

            if (xr.MoveToAttribute("type"))
            {
                this.ConditionType = (ConditionType)Enum.Parse(typeof(ConditionType), xr.Value, true);
            }
            if (xr.MoveToAttribute("value"))
            {
                this.Value = double.Parse(xr.Value, CultureInfo.InvariantCulture);
            }
        }

        #endregion
    }
}
