using System;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a date input element.
    /// </summary>
    public abstract class InputDateBase : DropDown
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDateBase"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        protected InputDateBase(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Value defaults to today at construction time, so a page that leaves it unset shows
            // the server's current date.
            Initialize();
        }

        // override default property values
        private void CustomInitialize()
        {
            // DateTime.Today takes the server's local date with time 00:00, so the client sees
            // midnight of that day.
            Value = DateTime.Today;
        }
    
        private void Initialize()
        {
            // "d" and "tel" must match their DefaultValue attributes.
            Format = "d";
            InputType = "tel";
            IsRequired = true;
            SelectionMode = DateSelectionMode.Day;
            // Called last, so its Value setting comes after the other defaults.
            CustomInitialize();
        }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        [Json(false, 1, "value")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime? Value { get; set; }

        /// <summary>
        /// Obsolete. Use <see cref="IsRequired"/> instead to avoid confusion with the HTML 'required' attribute.
        /// </summary>
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public bool Required
        {
            // Obsolete alias; reading or writing it acts on IsRequired.
            get { return _GetRequired(); }
            set { _SetRequired(value); }
        }

       
        /// <summary>
        /// Gets or sets the earliest date that can be input or selected.
        /// </summary>
        [Json(2)]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime Min { get; set; }

        /// <summary>
        /// Gets or sets the latest date that can be input or selected.
        /// </summary>
        [Json(2)]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime Max { get; set; }
        /// <summary>
        /// Gets or sets the format used to display the text in the input element. 
        /// </summary>
        /// <remarks>
        /// By default, the format is set to "d". 
        /// </remarks>
        [DefaultValue("d")]
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the input mask to use while the input element has focus. 
        /// </summary>
        public string Mask { get; set; }

        /// <summary>
        /// Gets or sets the name of the event handler to be called when the value property changes.
        /// </summary>
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets a function used to validate the dates that can be selected. 
        /// </summary>
        /// <remarks>
        /// The function takes a <see cref="DateTime"/> object and returns a Boolean. The example
        /// below prevents Tuesdays and Thursdays from being selected:
        /// <code>
        /// @(Html.C1().InputDate()
        ///     .ItemValidator(&quot;validator&quot;)
        /// &lt;script type=&quot;text/javascript&quot;&gt;
        ///     function validator(date) {
        ///         return (date.getDay() != 2 &amp;&amp; date.getDay() != 4);
        ///     }
        /// &lt;/script&gt;
        /// </code>
        ///
        /// The default function returns always True (all items are valid).
        /// </remarks>
        [JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public string ItemValidator { get; set; }

        /// <summary>
        /// Gets or sets the "type" attribute of the underlying input element. 
        /// </summary>
        /// <remarks>
        /// By default, the type is set to "tel" to minimize screen scrolling on touch devices
        /// when the input element has focus. 
        /// </remarks>
        [DefaultValue("tel")]
        public string InputType { get; set; }

        /// <summary>
        /// Gets or sets a function that customizes the appearance of the items in the dropdown. 
        /// </summary>
        /// <remarks>
        /// This function takes two parameters. The first parameter is an HTML element, the second
        /// parameter is an item in the dropdown list.  The function can modify the HTML element
        /// before it is displayed. For example, you could change the colors used to display a
        /// special date, or you could add HTML content to dates such as birthdays or anniversaries.
        ///
        /// For example, the code below replaces the date numerical value with the full name of the
        /// day of the week:
        /// <code>
        /// @(Html.C1().InputDate()
        ///     .ItemFormatter(&quot;formatter&quot;)
        /// &lt;script type=&quot;text/javascript&quot;&gt;
        ///     function formatter(element, date) {
        ///         var index = date.getDay();
        ///         element.innerHTML = 'day:' + day[index];
        ///     }
        /// &lt;/script&gt;
        /// </code>
        /// </remarks>
        [JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public string ItemFormatter { get; set; }
     

        /// <summary>
        /// Gets or sets a value indicating whether a non-empty value can be removed from the input element.
        /// </summary>
        [DefaultValue(true)]
        public override bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the selection granularity shown in the drop-down list.
        /// </summary>
        [DefaultValue(DateSelectionMode.Day)]
        public DateSelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Gets or sets the client-side function that is invoked when the user enters an invalid value.
        /// </summary>
        public string OnClientInvalidInput
        {
            // Holds a client function name; it is not checked on the server.
            get;
            set;
        }

        #region ** property implementations
        private bool _GetRequired()
        {
            return IsRequired;
        }

        private void _SetRequired(bool value)
        {
            // Uses the virtual IsRequired, so an override in a subclass also receives the value.
            this.IsRequired = value;
        }
        #endregion
    }
}
