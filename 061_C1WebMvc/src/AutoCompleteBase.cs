using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Define base AutoComplete class to extend from.
    /// </summary>
    public abstract class AutoCompleteBase<T> : ComboBoxBase<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteBase{T}" /> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The CSS selector.</param>
        protected AutoCompleteBase(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // The base constructors run first, so these values replace the ComboBoxBase settings,
            // for example turning IsRequired from true to false.
            Initialize();
        }

        private void Initialize()
        {
            // These values must match the DefaultValue attributes below, which decide whether a
            // value is left out of the script.
            MinLength = 2;
            MaxItems = 6;
            Delay = 500;
            CssMatch = "wj-state-match";
            IsContentHtml = true;
            IsEditable = true;
            // Autocomplete accepts free text, so it does not require a list selection by default,
            // unlike ComboBoxBase.
            IsRequired = false;
        }

        /// <summary>
        /// Gets or sets the minimum length of the text before showing suggestions (default is 2).
        /// </summary>
        /// <remarks>
        /// Set the <see cref="MinLength" /> property to zero to show all suggestions initially.
        /// </remarks>
        [DefaultValue(2)]
        public virtual int MinLength { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of items to display in the dropdown (default is 6).
        /// </summary>
        [DefaultValue(6)]
        public virtual int MaxItems { get; set; }

        /// <summary>
        /// Gets or sets the delay between when the user types and when the control shows the suggestions (default is 500 ms).
        /// </summary>
        /// <remarks>
        /// Delaying the search shows the suggestions only after the user stops typing for a time.
        /// Normally used when suggestions are provided from the server or from rapidly changing lists.
        /// </remarks>
        [DefaultValue(500)]
        public virtual int Delay { get; set; }

        /// <summary>
        /// Gets or sets the name of the CSS class added to items that match the current text (default is 'wj-state-match').
        /// </summary>
        [DefaultValue("wj-state-match")]
        public virtual string CssMatch { get; set; }

        /// <summary>
        /// Gets or sets the search function to call when the user changes the current text.
        /// </summary>
        /// <remarks>
        /// If set, this property causes the control to perform the search by calling the function with the
        /// search string as a parameter and expecting an array of filtered items in return.
        /// </remarks>
        [JsonConverter(typeof(FunctionConverter))]
        public virtual string ItemsSourceFunction { get; set; }

        /// <summary>
        /// Gets or sets the name of a server action used to retrieve the suggestions list based on the text that the
        /// user typed into the control.
        /// </summary>
        /// <remarks>
        /// The server action may receive the following parameters: <c>text</c> (the string that the user typed),
        /// and <c>maxItems</c> (the maximum number of items to return).
        /// </remarks>
        public virtual string ItemsSourceAction { get; set; }

        /// <summary>
        /// Gets or sets a name or index of the property to look at when searching for matching text.
        /// </summary>
        /// <remarks>
        /// If not set, the control uses the <see cref="ComboBoxBase{T}.DisplayMemberPath"/> property.
        /// This property is useful in situations when you want to search for text in a different field
        /// than the one that it displayed to the user.
        /// </remarks>
        public virtual string SearchMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input element content should be treated as HTML or plain text.
        /// </summary>
        [Json(false)]
        [DefaultValue(true)]
        public override bool IsContentHtml
        {
            // The override exists only to change the DefaultValue attribute; storage stays in the
            // base property.
            get { return _GetIsContentHtml(); }
            set { _SetIsContentHtml(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can type into the drop-down control's text area.
        /// </summary>
        [DefaultValue(true)]
        public override bool IsEditable
        {
            // The override only changes the DefaultValue to true; the base property still holds
            // the value.
            get { return _GetIsEditable(); }
            set { _SetIsEditable(value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether you must select a value in the list before
        /// leaving the control.
        /// </summary>
        /// <remarks>
        /// If you set <see cref="ComboBoxBase{T}.IsRequired" /> to <c>false</c>, the control
        /// supports null <see cref="ComboBoxBase{T}.SelectedValue" /> values and displays
        /// an empty item in the list.
        /// </remarks>
        [DefaultValue(false)]
        public override bool IsRequired
        {
            // The override only changes the DefaultValue to false; the value is stored in
            // ComboBoxBase.
            get { return _GetIsRequired(); }
            set { _SetIsRequired(value); }
        }

        /// <summary>
        /// Gets or sets the name of the HTML input element.
        /// </summary>
        [C1Ignore]
        public string Name
        {
            get
            {
                return _GetName();
            }
            set
            {
                _SetName(value);
            }
        }

        private string _GetName()
        {
            // Returns whatever the attribute dictionary yields for a missing key; no default is
            // supplied here.
            return HtmlAttributes["wj-name"];
        }

        private void _SetName(string value)
        {
            HtmlAttributes["wj-name"] = value;
        }

        private bool _GetIsContentHtml()
        {
            return base.IsContentHtml;
        }

        private void _SetIsContentHtml(bool value)
        {
            base.IsContentHtml = value;
        }

        private bool _GetIsEditable()
        {
            return base.IsEditable;
        }

        private void _SetIsEditable(bool value)
        {
            base.IsEditable = value;
        }

        private bool _GetIsRequired()
        {
            return base.IsRequired;
        }

        private void _SetIsRequired(bool value)
        {
            base.IsRequired = value;
        }
    }

}
