using System;
using System.Xml;
using System.Globalization;

namespace C1.Olap
{
    /// <summary>
    /// Represents a conditional format that can be applied to fields when a value in the
    /// underlying aggregated value set matches the condition. 
    /// </summary>
	public class C1OlapConditionalFieldStyle : C1OlapFieldStyle
    {
		bool _valueBased;

        double _value;
        ConditionType _conditionType;

		internal C1OlapConditionalFieldStyle(C1OlapField field, bool valueBased)
            : base(field)
        {
			_valueBased = valueBased;
        }

        // public properties

        /// <summary>
        /// Gets or sets the condition type.
        /// </summary>
		public ConditionType ConditionType
        {
            get { return _conditionType; }
            set
            {
                if (value != _conditionType)
                {
                    _conditionType = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the value used for comparison.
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
        /// <summary>
        /// Gets a value indicating whether this style is empty.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public override bool IsEmpty
		{
            get { return ConditionType == ConditionType.None || base.IsEmpty; }
		}

		// public methods

        /// <summary>
        /// Apply the conditionals style to a given value.
        /// </summary>
        /// <param name="value">the value to be comapre with</param>
        /// <param name="min">the minimum value for the condition</param>
        /// <param name="max">the maximum value for the condition</param>
        /// <returns>True if the style applies to the value.</returns>
		public bool AppliesTo(double value, double min, double max)
		{
			if (!IsEmpty)
				switch (ConditionType)
				{
					case ConditionType.Absolute:
						// Absolute mode compares the raw value: a value-based style fires strictly
						// above Value, the other kind strictly below it, so a value equal to Value
						// never matches.
						return _valueBased ? value > Value : value < Value;
					case ConditionType.Percentage:
						// An empty or inverted range (max <= min) would divide by zero or flip the
						// scale, so percentage styles then never apply.
						if (max > min)
						{
							// Maps the value onto 0..1 within the range; with min 10, max 30 and
							// value 25, unit is 0.75, so Value 0.7 matches a value-based style.
							// Unlike Absolute, the bounds here are inclusive.
							double unit = (value - min) / (max - min);
							return _valueBased ? unit >= Value : unit <= Value;
						}
						break;
				}
			return false;
		}

		// protected methods

        /// <summary>
        /// Saves element attributes to a string.
        /// </summary>
        /// <param name="xw">XML stream to save to.</param>
        protected override void SaveAttributes(XmlWriter xw)
        {
            // save attributes
            base.SaveAttributes(xw);
            xw.WriteAttributeString("type", ConditionType.ToString());
			// Written with the invariant culture so a file saved under one locale reads back under
			// another; LoadAttributes parses it the same way.
			xw.WriteAttributeString("value", Value.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Loads element from string.
        /// </summary>
        /// <param name="xr">XML stream to read from.</param>
        protected override void LoadAttributes(XmlReader xr)
        {
            // load attributes
            base.LoadAttributes(xr);
            // Enum names are matched case-insensitively; an unknown name makes Enum.Parse throw.
            if (xr.MoveToAttribute("type")) ConditionType = (ConditionType)Enum.Parse(typeof(ConditionType), xr.Value, true);
			if (xr.MoveToAttribute("value")) Value = double.Parse(xr.Value, CultureInfo.InvariantCulture);
		}
    }
}
