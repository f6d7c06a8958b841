using System.ComponentModel;
using System.Web.UI.WebControls;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#else
using System.Web.Mvc;
#endif


namespace C1.Web.Mvc
{
    public abstract class AutoCompleteBase<T> : ComboBoxBase<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteBase{T}"/> class.
        /// </summary>
        protected AutoCompleteBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            MinLength = 2;
            MaxItems = 6;
            Delay = 500;
            CssMatch = "wj-state-match";

            IsContentHtml = true;
            IsEditable = true;
            IsRequired = false;
        }

        /// <summary>
        /// Gets or sets the minimum number of characters required to trigger the auto-complete.
        /// </summary>
        [C1Ignore]
        [DefaultValue(2)]
        public virtual int MinLength { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of matching items the <see cref="AutoCompleteBase{T}"/> will display in the dropdown.
        /// </summary>
        [DefaultValue(6)]
        public virtual int MaxItems { get; set; }

        /// <summary>
        /// Gets or sets the time delay, in milliseconds, between when a keystroke occurs and when a search is performed.
        /// </summary>
        [DefaultValue(500)]
        public virtual int Delay { get; set; }

        /// <summary>
        /// Gets or sets the name of the CSS class used to highlight matches in the dropdown list.
        /// </summary>
        [C1Ignore]
        [DefaultValue("wj-state-match")]
        public virtual string CssMatch { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to use for populating the <see cref="AutoCompleteBase{T}"/> with suggestions.
        /// </summary>
        [C1Ignore]
        public virtual string ItemsSourceFunction { get; set; }

        /// <summary>
        /// Gets or sets the names of the server controller action that provides the suggestions.
        /// </summary>
        [C1Ignore]
        public virtual string ItemsSourceAction { get; set; }

        /// <summary>
        /// Gets or sets the name of the property containing the suggestion strings, if any.
        /// </summary>
        public virtual string SearchMemberPath { get; set; }

        #region Hide

        /// <summary>
        /// Gets or sets a value that indicates whether the control displays the suggestion strings 
        /// as plain text or as HTML code.
        /// </summary>
        [C1Ignore]
        [Json(false)]
        [DefaultValue(true)]
        public override bool IsContentHtml
        {
            get { return _GetIsContentHtml(); }
            set { _SetIsContentHtml(value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the element provided by the application
        /// as a replacement for the control is editable or read-only. 
        /// </summary>
        [DefaultValue(true)]
        [C1TagHelperIs(false)]
        public override bool IsEditable
        {
            get { return _GetIsEditable(); }
            set { _SetIsEditable(value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether users may clear the <see cref="AutoCompleteBase{T}"/> text.
        /// </summary>
        [DefaultValue(false)]
        [C1TagHelperIs(false)]
        public override bool IsRequired
        {
            get { return _GetIsRequired(); }
            set { _SetIsRequired(value); }
        }

        /// <summary>
        /// Gets or sets a value value that specifies a name-value pair referring to the name of the form control and the value it has when submitted to the server.
        /// </summary>
        [C1Ignore]
        public string Name
        {
            get { return _GetName(); }
            set { _SetName(value); }
        }

        private string _GetName()
        {
            return this.HtmlAttributes["wj-name"];
        }

        private void _SetName(string value)
        {
            this.HtmlAttributes["wj-name"] = value;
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
        
        #endregion
    }
}
