using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Localization;
// ReSharper disable RedundantUsingDirective

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Abstract AutoComplete/ListAutoComplete TagHelper
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class AutoCompleteBaseTagHelper<T, TControl> : ComboBoxBaseTagHelper<T,TControl>
        where TControl : AutoCompleteBase<T>
    {
        /// <summary>
        /// Protected constructor, so only concrete subclasses such as the auto-complete tag helper
        /// create instances.
        /// </summary>
        protected AutoCompleteBaseTagHelper(){}

        /// <summary>
        /// Gets or sets the minimum number of characters the user must type to show suggestions.
        /// </summary>
        public virtual int MinLength
        {
            get { return TObject.MinLength; }
            set { TObject.MinLength = value; }
        }

        /// <summary>
        /// Gets or sets maximum number of items to be shown in the drop-down.
        /// Used only with the default search mode, ignored if you explicitly set 
        /// ItemsSourceFunction or specify ODataSource.
        /// </summary>
        public virtual int MaxItems
        {
            get { return TObject.MaxItems; }
            set { TObject.MaxItems = value; }
        }

        /// <summary>
        /// Gets or sets delay in milliseconds between when keystroke occurs and when a search is performed.
        /// </summary>
        public virtual int Delay
        {
            get { return TObject.Delay; }
            set { TObject.Delay = value; }
        }

        /// <summary>
        /// Gets or sets CSS class name to add to matched elements in the drop-down.
        /// </summary>
        public virtual string CssMatch
        {
            get { return TObject.CssMatch; }
            set { TObject.CssMatch = value; }
        }

        /// <summary>
        /// Gets or sets name of the global function invoked to get suggestions. 
        /// Function accepts one string parameter (search text) and should return array of strings as suggestions.
        /// </summary>
        public virtual string ItemsSourceFunction
        {
            get { return TObject.ItemsSourceFunction; }
            set { TObject.ItemsSourceFunction = value; }
        }

        /// <summary>
        /// Gets or sets action URL pointing to a request handler that uses a sequence as a custom search/filtering mechanism.
        /// For example, on the server this action may be declared as:
        /// public IEnumerable{string} SearchHandler(string term)
        /// {
        ///     return SomeData().Where(x=>x.StartsWith(term));
        /// }
        /// And we can initialize the client with this parameter:
        /// ItemsSourceAction = Url.Action("SearchHandler", "controller")
        /// </summary>
        public virtual string ItemsSourceAction
        {
            get { return TObject.ItemsSourceAction; }
            set { TObject.ItemsSourceAction = value; }
        }

        /// <summary>
        /// Gets or sets path to be used in attribute value selector (e.g. "x='{value}'")
        /// to filter the data source by the control DisplayMemberPath property. Used when matching typed values with the suggestions array.
        /// </summary>
        public virtual string SearchMemberPath
        {
            get { return TObject.SearchMemberPath; }
            set { TObject.SearchMemberPath = value; }
        }

        /// <summary>
        /// Gets or sets the name of the input element.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return TObject.Name; }
            set { TObject.Name = value; }
        }

        /// <summary>
        /// true to search for items starting by text; false to search items by tokenized first word of each item.
        /// </summary>
        public bool BeginsWithSearch
        {
            get { return TObject.BeginsWithSearch; }
            set { TObject.BeginsWithSearch = value; }
        }

        /// <summary>
        /// Gets or sets the model expression.
        /// </summary>
        /// <value>The model expression.</value>
        public virtual ModelExpression For { get; set; }

        /// <inheritdoc/>
        protected override void Render(TagHelperOutput output)
        {
            // This is set on every render, so an explicit type attribute from the markup is always
            // replaced with "text".
            TObject.HtmlAttributes["type"] = "text";
            base.Render(output);
        }
    }
}
