using System;
using System.Web.Mvc;
using System.Web.UI;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for <see cref="ComboBoxBase" />.
    /// </summary>
    public class AutoComplete<T> : AutoCompleteBase<T>
    {
        /// <summary>
        /// A single bound value is copied into Text when the box is editable, or into SelectedValue
        /// otherwise, before the base renders. With no values, or more than one, both properties
        /// keep what the caller set.
        /// </summary>
        public override void Render(HtmlTextWriter writer)
        {
            if (Values != null && Values.Length == 1)
            {
                var v = Values[0];

                if (IsEditable)
                {
                    // A null value clears Text rather than producing an empty string.
                    Text = v != null ? v.ToString() : null;
                }
                else
                {
                    SelectedValue = v;
                }
            }
            base.Render(writer);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoComplete{T}"/> class.
        /// </summary>
        /// <param name="helper">An HtmlHelper object that is used to create a new instance.</param>
        /// <param name="selector">
        /// A CSS selector string to attach.  
        /// If not set (null) <see cref="Control.Id"/> will be automatically generated and used as the selector string.
        /// </param>
        public AutoComplete(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            this.Initialize();
        }
            
        private void Initialize()
        {

        }

        internal Object[] Values
        {
            get;set;
        }
    }
}
