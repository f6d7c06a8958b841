using System;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Contains logic for FlexGridGroupPanelTagHelper
    /// </summary>
    [HtmlTargetElement("bratetra-group-panel")]
    public class FlexGridGroupPanelTagHelper : ExtenderTagHelper<FlexGridGroupPanel<object>>
    {
        /// <summary>
        /// Group panels are listed in the parent's Extenders collection, alongside the filter and
        /// the detail provider.
        /// </summary>
        private string _collectionName = "Extenders";
        protected override string CollectionName
        {
            get { return _collectionName; }
        }

        /// <summary>
        /// Gets or sets the maximum number of groups a user can drag into the panel.
        /// </summary>
        public int MaxGroups
        {
            // Zero is the value read back when unset. Nothing here rejects a negative count.
            get { return InnerHelper.GetPropertyValue<int>(nameof(MaxGroups), 0); }
            set { InnerHelper.SetPropertyValue(nameof(MaxGroups), value); }
        }

        /// <summary>
        /// Gets or sets a CSS selector that determines which columns may be removed from the
        /// grid by dragging them to the panel.
        /// </summary>
        public string Selector
        {
            // The selector is stored as given; nothing here checks that it is valid CSS.
            get { return InnerHelper.GetPropertyValue<string>(nameof(Selector), null); }
            set { InnerHelper.SetPropertyValue(nameof(Selector), value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to remove columns from the grid when the user
        /// drags them to the <see cref="FlexGridGroupPanel{T}"/>.
        /// This property is set to <c>true</c> by default so when you drag a column to the panel it disappears from the grid
        /// indicating that the grid is grouped by that column.
        /// </summary>
        public bool HideGroupedColumns
        {
            get { return InnerHelper.GetPropertyValue<bool>(nameof(HideGroupedColumns), false); }
            set { InnerHelper.SetPropertyValue(nameof(HideGroupedColumns), value); }
        }

        /// <summary>
        /// Gets or sets a string to display when the <see cref="FlexGridGroupPanel{T}"/>
        /// is empty (i.e. when there are no groups defined).
        /// </summary>
        public string Placeholder
        {
            get { return InnerHelper.GetPropertyValue<string>(nameof(Placeholder), null); }
            set { InnerHelper.SetPropertyValue(nameof(Placeholder), value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can drag 
        /// groups in and out of the group panel.
        /// </summary>
        public bool IsDisabled
        {
            get { return InnerHelper.GetPropertyValue<bool>(nameof(IsDisabled), false); }
            set { InnerHelper.SetPropertyValue(nameof(IsDisabled), value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="FlexGridFilter{T}"/> to use.
        /// </summary>
        public FlexGridFilter<object> Filter
        {
            // A nested bratetra-filter element works on the panel object's Filter, so
            // attributes on that child land on the filter this panel holds.
            get { return InnerHelper.GetPropertyValue<FlexGridFilter<object>>(nameof(Filter), null); }
            set { InnerHelper.SetPropertyValue(nameof(Filter), value); }
        }

        /// <summary>
        /// Specifies the name of the function that creates or initializes the
        /// group panel.
        /// </summary>
        /// <value>Type of value: <c>function (grid, panel)</c></value>
        public virtual string GroupDescriptionCreator
        {
            // This is virtual, unlike the other members, so a subclass can change how the function
            // name is stored or read.
            get { return InnerHelper.GetPropertyValue<string>(nameof(GroupDescriptionCreator), null); }
            set { InnerHelper.SetPropertyValue(nameof(GroupDescriptionCreator), value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to display glyphs that allow
        /// the user to drag items in or out of the group panel.
        /// </summary>
        public bool ShowDragGlyphs
        {
            get { return InnerHelper.GetPropertyValue<bool>(nameof(ShowDragGlyphs), false); }
            set { InnerHelper.SetPropertyValue(nameof(ShowDragGlyphs), value); }
        }
    }
}
