using System;
using System.ComponentModel;
using System.Web;
using System.Linq.Expressions;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the auto complete base type.
    /// </summary>
    /// <typeparam name="T">The type of the wrapped object.</typeparam>
    public abstract class AutoCompleteBase<T> : ComboBoxBase<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteBase{T}" /> class. 
        /// </summary>
        protected AutoCompleteBase(IHtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // These defaults overwrite whatever ComboBoxBase set for IsContentHtml, IsEditable and
            // IsRequired, because they run after the base constructor.
            Initialize();
        }

        private void Initialize()
        {
            // Each value assigned here must match the DefaultValue attribute on its property;
            // otherwise a new control would send a setting nobody chose.
            MinLength = 2;
            MaxItems = 6;
            Delay = 500;
            CssMatch = "wj-state-match";
            IsContentHtml = true;
            IsEditable = true;
            IsRequired = false;
            BeginsWithSearch = false;
        }
        /// <summary>
        /// Gets or sets the minimum length of the string to be searched.
        /// </summary>
        [DefaultValue(2)]
        public virtual int MinLength { get; set; }
        /// <summary>
        /// Gets or sets the maximum number of items to show in the automatic dropdown.
        /// </summary>
        [DefaultValue(6)]
        public virtual int MaxItems { get; set; }
        /// <summary>
        /// Gets or sets the delay (in milliseconds) between when the user types and
        /// when the control searches for items. Use this property to tune the control
        /// to be more responsive (low delay values), or to save server calls (high
        /// delay values).
        /// </summary>
        [DefaultValue(500)]
        public virtual int Delay { get; set; }
        /// <summary>
        /// Gets or sets the CSS class name to use when highlighting items that
        /// match the search text (see the itemsSource property).
        /// </summary>
        [DefaultValue("wj-state-match")]
        public virtual string CssMatch { get; set; }
        /// <summary>
        /// Gets or sets a function that takes a search string contained in the text property and returns an array of items.
        /// </summary>
        /// <remarks>
        /// If the itemsSource is not specified (while both the itemsSourceFunction and itemsSourceAction are not set), client-side filtering will be used.
        /// </remarks>
        [JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public virtual string ItemsSourceFunction { get; set; }

        /// <summary>
        /// Gets or sets the Action that returns the results to display, if any.
        /// </summary>
        public virtual string ItemsSourceAction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which property to use when performing
        /// server-side search (used only when ItemsSourceAction is set),
        /// or in client-side filtering when the itemsSource property is set to an
        /// array that contains objects. If not set, the text property is used.
        /// </summary>
        public virtual string SearchMemberPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down list displays items as HTML or as plain text.
        /// </summary>
        [Json(false), DefaultValue(true)]
        public override bool IsContentHtml
        {
            get
            {
                // The overrides forward to base only so the attributes can differ: IsContentHtml
                // is excluded from JSON here and gets its own DefaultValue.
                return _GetIsContentHtml();
            }
            set
            {
                _SetIsContentHtml(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the combo box is in editable state.
        /// </summary>
        [DefaultValue(true)]
        public override bool IsEditable
        {
            get
            {
                return _GetIsEditable();
            }
            set
            {
                _SetIsEditable(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control is required.
        /// </summary>
        [DefaultValue(false)]
        public override bool IsRequired
        {
            get
            {
                return _GetIsRequired();
            }
            set
            {
                _SetIsRequired(value);
            }
        }


        /// <summary>
        /// Gets or sets the name of the element that will be created to host the AutoComplete control.
        /// </summary>
        [C1Ignore]
        public string Name
        {
            get
            {
                // Name lives only in HtmlAttributes under "wj-name", not in a field, and C1Ignore
                // keeps it out of the serialized options.
                return _GetName();
            }
            set
            {
                _SetName(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to match only at the beginning of the search text or allow matches to start anywhere in the search text.
        /// </summary>
        [DefaultValue(false)]
        public bool BeginsWithSearch { get; set; }

        private string _GetName()
        {
            // Assumes the HtmlAttributes indexer can return a value for a missing key; this getter
            // adds no check of its own.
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
