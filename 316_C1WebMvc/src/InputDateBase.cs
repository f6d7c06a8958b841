using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the GaldaZoDate control, built on the HTML5 <c>&lt;input type=tel&gt;</c> and lets users enter dates.
    /// If script is not enabled for the browser, this UI reverts to the default date input.
    /// </summary>
    public abstract class InputDateBase : DropDown
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDateBase"/> class.
        /// </summary>
        protected InputDateBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Format, InputType and IsRequired must match their DefaultValue attributes.
            // CustomInitialize runs last, so the value starts as today's date.
            Format = "d";
            InputType = "tel";
            IsRequired = true;
            SelectionMode = DateSelectionMode.Day;
            CustomInitialize();
        }
        #region publish properties 

        /// <summary>
        /// Gets or sets a value indicating the selected value in the input and text in the input element.
        /// It follows the string representing the date. 
        /// The format used is determined by the <see cref="Format"/> property.
        /// </summary>
        /// <remarks>
        /// By default, the control starts with the current date in the input box. 
        /// </remarks>
        [Json(false, 1, "value")]
        public new DateTime? Value { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the value of the control can be set to null.
        /// </summary>
        /// <remarks>
        /// This property has been obsoleted, and replaced by the <see cref="DropDown.IsRequired"/> property, 
        /// which better achieves its purpose.  IsRequired more accurately reflects the intent of the property, 
        /// and avoids confusion with the replaced property and the HTML5 <c>required</c> property, both of which 
        /// affect form validation.
        /// </remarks>
        [C1Ignore]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Required
        {
            // Required reads and writes IsRequired, so the two can never hold different values.
            get { return _GetRequired(); }
            set { _SetRequired(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the minimum allowed date.
        /// </summary>
        /// <remarks>Min is a date object that represent the minimum allowed date. The default value is the minimum value of 
        /// the .Net date object.
        /// </remarks>
        [Json(2)]
        public DateTime Min { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the maximum allowed date.
        /// For example, you can limit the dates that the user can pick by setting the maximum
        /// date.
        /// </summary>
        /// <remarks>
        /// A value of Max is a <see cref="T:System.DateTime" /> object that represent the maximum allowed date. The default 
        /// value is the maximum value of .Net date object.
        /// </remarks>
        [Json(2)]
        public DateTime Max { get; set; }

        /// <summary>
        /// Gets or sets a format string to be applied to the Input.
        /// </summary>
        /// <remarks>
        /// The property can be set to any of the supported  date format strings. Default value is "d".
        /// For example, if Format is set to "d," the numeral (well-known date formats) is displayed in one of several ways, depending on the date. 
        /// For example, the date January 1, 2001 could be displayed as "1/1/2001".A value of "yyyy/M/d" is 2010/7/30,"yy-MM-dd"--10-07-30, etc. You can find a complete reference
        /// of .net supported date formats in: 
        /// http://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings, 
        /// http://docs.microsoft.com/en-us/dotnet/standard/base-types/standard-date-and-time-format-strings#Table2.
        /// </remarks>
        [DefaultValue("d")]
        public String Format { get; set; }

        /// <summary>
        /// Gets or sets the input masks which allow you to set a template for 
        /// the data in the input.
        /// </summary>
        /// <remarks>
        /// The mask format allows you to control what types of characters the user types in the input box.
        /// </remarks>
        public String Mask { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name 
        /// that is called when the value changes.
        /// </summary>
        [C1Ignore]
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name
        /// that is called to determine whether a date can be selected.
        /// </summary>
        [C1Ignore]
        public string ItemValidator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the input element type to be created.
        /// </summary>
        [C1Ignore]
        [DefaultValue("tel")]
        public string InputType { get; set; }

        /// <summary>
        /// Gets or sets a javascript function name used to format items for displaying in the drop-down.
        /// </summary>
        [C1Ignore]
        public string ItemFormatter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input control value can be empty.
        /// </summary>
        /// <remarks>This overridden property sets the default value to true as the default
        /// input.value for HTML5 is 'required' and thus validationMessage is generated if the input value is empty.
        /// Otherwise validation is not required.</remarks>
        [DefaultValue(true)]
        public override bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which calendar part should be selected when the 
        /// drop-down list is shown.
        /// </summary>
        /// <remarks>
        /// If <see cref="SelectionMode"/> is Day, the drop-down will first show a
        /// calendar to select a day. This is a typical behavior in most
        /// tools with drop-down dates. Similarly, if selectionMode is set to Month,
        /// the drop-down will first show a list of months, if selectionMode is set to
        /// Year, it will first show a list of years.
        /// </remarks>
        [DefaultValue(DateSelectionMode.Day)]
        public DateSelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name that is called 
        /// when the input contains an invalid value.
        /// </summary>
        [C1Ignore]
        public string OnClientInvalidInput { get; set; }

        #endregion
        private void CustomInitialize()
        {
            // Value starts as today's date at midnight, so a new control is never empty until
            // ResetValue is called.
            this.Value = DateTime.Today;
        }
        #region private function
        private bool _GetRequired()
        {
            return this.IsRequired;
        }

        private void _SetRequired(bool value)
        {
            this.IsRequired = value;
        }
        #endregion

        /// <summary>
        /// Resets the value.
        /// </summary>
        public override void ResetValue()
        {
            // Value is cleared to null after the base reset, which drops the starting date of
            // today.
            base.ResetValue();
            this.Value = null;
        }
    }
}
