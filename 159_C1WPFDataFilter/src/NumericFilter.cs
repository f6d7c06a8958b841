using C1.DataCollection;
using System.ComponentModel;


namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Represents a filter supports the given property as a number to be compared to the given number to the <see cref="Filter.Value" /> property.
    /// </summary>
    public partial class NumericFilter : ConditionalFilter
    {
        private string _format = "F2";
        private double _increment = 1;
        /// <summary>
        /// The defaults span the full double range, so no clamping happens until one of the bounds
        /// is set.
        /// </summary>
        private double _maximum = double.MaxValue;
        private double _minimum = double.MinValue;

        /// <summary>
        /// NaN marks an unset number. FetchValidExpressions drops NaN values, so an empty input
        /// does not filter.
        /// </summary>
        internal override object DefaultValue => double.NaN;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericFilter"/> class. Creates the new instance of filter based on number of different parameters.
        /// </summary>
        public NumericFilter()
        {
           
        }
        #endregion

        #region Dependency Object



        /// <summary>
        /// <para>Gets or sets a string that describes formatting options for number values in the user input field.</para>
        /// </summary>
        /// <remarks>
        /// <para>These are the same as standard .NET numeric format strings. If Format is "F2", the user will see two digits after the decimal separator.</para>
        /// </remarks>
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                SetField(ref _format, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a numeric data type that represents the increment or decrement that the UpDown control maintains.</para>
        /// </summary>
        public double Increment
        {
            get
            {
                return _increment;
            }
            set
            {
                SetField(ref _increment, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a numeric data type that represents the maximum value for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from the <see cref="Maximum"/> value, it obtains the latter value.</para>
        ///<para>Default value is <see cref="double.MaxValue"/>.</para>
        /// </summary>
        public double Maximum
        {
            get
            {
                return _maximum;
            }

            set
            {
                var newVal = value;
                // Clamped to the current Minimum, so Maximum never ends up below it. With Minimum
                // 10, setting Maximum to 5 stores 10. When lowering both bounds, set Minimum
                // first.
                if (newVal < Minimum)
                {
                    newVal = Minimum; // fix the value
                }

                SetField(ref _maximum, newVal);
             }
        }

        /// <summary>
        /// <para>Gets or sets a numeric data type that represents the minimum value for <see cref="Filter.Value"/> data, in case the <see cref="Filter.Value"/> differs from the <see cref="Minimum"/> value, it obtains the value from latter.</para>
        ///<para>Default value is <see cref="double.MinValue"/>.</para>
        /// </summary>
        public double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                var newVal = value;
                // Mirror of the Maximum clamp: with Maximum 20, setting Minimum to 30 stores 20.
                // When raising both bounds, set Maximum first.
                if (newVal > Maximum)
                {
                    newVal = Maximum; // fix the value
                }
                SetField(ref _minimum, newVal);
            }
        }

        #endregion Dependency Object
    }
}
