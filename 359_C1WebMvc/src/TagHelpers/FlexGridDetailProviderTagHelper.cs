using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System;
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Contains logic for FlexGridDetailProviderTagHelper
    /// </summary>
    [HtmlTargetElement("bratetra-detail")]
    public class FlexGridDetailProviderTagHelper : ExtenderTagHelper<FlexGridDetailProvider<object>>
    {
        /// <summary>
        /// Detail providers go into the parent's Extenders collection, the same name used by the
        /// filter and group panel helpers in this folder.
        /// </summary>
        private string _collectionName = "Extenders";
        protected override string CollectionName
        {
            get { return _collectionName; }
        }

        /// <summary>
        /// Gets or sets a string value that contains JavaScript function that creates the detail cell. 
        /// </summary>
        /// <remarks>
        /// Use this property to attach the DetailProvider to grid without a need to provide an actual function.
        ///             The function has two parameters: row and countRows. 
        ///             The row parameter is the currently processed row.This parameter is required.
        ///             The countRows is the number of rows of the detail grid.The default value is 0.
        /// </remarks>
        public string CreateDetailCell
        {
            // This holds JavaScript source as plain text. Nothing here parses or checks it, so a
            // broken function is not caught when the page is rendered.
            get { return InnerHelper.GetPropertyValue<string>(nameof(CreateDetailCell), null); }
            set { InnerHelper.SetPropertyValue(nameof(CreateDetailCell), value); }
        }

        /// <summary>
        /// Gets or sets a value that determines how to mark any row that has a detail cell. 
        /// </summary>
        /// <remarks>
        /// Use the DetailVisibilityMode(Grid.DetailVisibilityMode) property to specify which cells will 
        ///             use the value of the RowHasDetail property.
        ///             This property takes priority over the ShowDetail property.
        /// </remarks>
        public DetailVisibilityMode DetailVisibilityMode
        {
            // Code is the value read back when the attribute was never set. The other getters in
            // this class fall back the same way, using their second argument.
            get { return InnerHelper.GetPropertyValue<DetailVisibilityMode>(nameof(DetailVisibilityMode), DetailVisibilityMode.Code); }
            set { InnerHelper.SetPropertyValue(nameof(DetailVisibilityMode), value); }
        }

        /// <summary>
        /// Gets or sets the maximum height size in pixels of the detail cell.
        /// You can specify any value in case the height of the grid is not specified.
        /// </summary>
        public int MaxHeight
        {
            // A zero value here means the attribute was not set. It is stored as given and is not
            // range-checked.
            get { return InnerHelper.GetPropertyValue<int>(nameof(MaxHeight), 0); }
            set { InnerHelper.SetPropertyValue(nameof(MaxHeight), value); }
        }

        /// <summary>
        /// Gets or sets the name of the boolean property of the data bound to the FlexGrid that specifies whether
        /// the row element has a detail cell.
        /// </summary>
        public string RowHasDetail
        {
            get { return InnerHelper.GetPropertyValue<string>(nameof(RowHasDetail), null); }
            set { InnerHelper.SetPropertyValue(nameof(RowHasDetail), value); }
        }

        /// <summary>
        /// Gets or sets a string value that contains JavaScript function that releases the detail cell.
        /// </summary>
        public string DisposeDetailCell
        {
            get { return InnerHelper.GetPropertyValue<string>(nameof(DisposeDetailCell), null); }
            set { InnerHelper.SetPropertyValue(nameof(DisposeDetailCell), value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether animation is enabled when the user expands and collapses the detail cell.
        /// </summary>
        /// <remarks>
        /// This property is set to false by default for better performance.If you set it to true,
        ///             you must consider performance effects when creating large grids.
        /// </remarks>
        public bool IsAnimated
        {
            get { return InnerHelper.GetPropertyValue<bool>(nameof(IsAnimated), false); }
            set { InnerHelper.SetPropertyValue(nameof(IsAnimated), value); }
        }

        /// <summary>
        /// Gets or sets the action to take when the user presses the enter key.
        /// </summary>
        /// <remarks>
        /// This property takes priority over the ShowDetail property.
        /// </remarks>
        public GridDetail.KeyAction KeyActionEnter
        {
            get { return InnerHelper.GetPropertyValue<GridDetail.KeyAction>(nameof(KeyActionEnter), GridDetail.KeyAction.None); }
            set { InnerHelper.SetPropertyValue(nameof(KeyActionEnter), value); }
        }

        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            base.ProcessAttributes(context, parent);

            // context.Items is handed down to nested tag helpers, so this flag lets markup inside
            // the element know it sits in a detail template.
            context.Items[C1_TEMPLATE] = true;
        }

        protected override void ProcessChildContent(object parent, TagHelperContent childContent)
        {
            base.ProcessChildContent(parent, childContent);

            string content = childContent.GetContent();
            // Whitespace is removed only to test whether there is real content; the stored
            // template keeps the text exactly as written. For example, "\n  " is ignored and
            // leaves any earlier template in place, while "\n<b>x</b>\n" is stored with its
            // newlines.
            if (!string.IsNullOrEmpty(Regex.Replace(content, @"\s", "")))
            {
                TObject.DetailRowTemplateContent = content;
            }
        }
    }
}
