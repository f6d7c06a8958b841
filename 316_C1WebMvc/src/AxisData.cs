using System;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;
#if MODEL
using C1.Web.Mvc.Services.Design;
using System.Drawing.Design;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents data that can be a DateTime or a double value. This class is used for creating annotations.
    /// </summary>
    [DefaultProperty("DoubleValue")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AxisData
    {
        private double? _doubleValue;
        private DateTime? _dateTimeValue;

        ///<summary>
        /// Initializes a new instance of AxisData class.
        ///</summary>
        public AxisData() { }

        ///<summary>
        /// Initializes a new instance of AxisData class.
        ///</summary>
        public AxisData(double? doubleValue)
        {
            DoubleValue = doubleValue;
        }

        ///<summary>
        /// Initializes a new instance of AxisData class.
        ///</summary>
        public AxisData(DateTime? dateTimeValue)
        {
            DateTimeValue = dateTimeValue;
        }

        ///<summary>
        ///Gets or sets the double value.
        ///</summary>
        [C1Description("AxisData_DoubleValue")]
        [DefaultValue((string)null)]
        [NotifyParentProperty(true)]
        [C1Ignore]
        public double? DoubleValue
        {
            get { return _doubleValue; }
            set { ResetProperties();_doubleValue = value; OnValueChanged(); }
        }

        ///<summary>
        ///Gets or sets the datetime value.
        ///</summary>
        [DefaultValue((string)null)]
        [NotifyParentProperty(true)]
        [C1Description("AxisData_DateTimeValue")]
#if MODEL
        [Editor(typeof(System.ComponentModel.Design.DateTimeEditor), typeof(UITypeEditor))]
#endif
        [C1Ignore]
        public virtual DateTime? DateTimeValue
        {
            get { return _dateTimeValue; }
            set { ResetProperties();_dateTimeValue = value; OnValueChanged(); }
        }

        ///<summary>
        /// Gets a value indicates if DoubleValue or DateTimeValue is null.
        ///</summary>
        [Browsable(false)]
        [C1Ignore]
        public bool IsNull
        {
            get
            {
                return DoubleValue == null && DateTimeValue == null;
            }
        }

        /// <summary>
        /// An event that is triggered when the value has changed.
        /// </summary>
        [Browsable(false)]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        protected void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }

        internal virtual void ResetProperties()
        {
            _doubleValue = null;
            _dateTimeValue = null;
        }

        ///<summary>
        ///Overrides ToString()
        ///</summary>
        public override string ToString()
        {
            if (DateTimeValue != null)
            {
                return DateTimeValue.ToString();
            }
            if (DoubleValue != null)
            {
                return DoubleValue.ToString();
            }
            return string.Empty;
        }

        ///<summary>
        ///Gets the DoubleValue once it is not null, or gets the DateTimeValue.
        ///</summary>
        ///<returns>The value of AxisData.</returns>
        public object GetValue()
        {
            if (DoubleValue != null) return DoubleValue.Value;
            if (DateTimeValue != null) return DateTimeValue.Value;
            return null;
        }
    }
}
