/*
 * Binds the c1-split-group element to a split group, and the element may nest split tiles and
 * further split groups. The group's collection name depends on its parent.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-split-group")]
    [RestrictChildren("c1-split-tile", new string[] { "c1-split-group" })]
    public class SplitGroupTagHelper : GroupTagHelper<SplitGroup>
    {
        protected override string CollectionName => _collectionName;
        private string _collectionName = "SplitGroups";

        public LayoutOrientation Orientation
        {
            get { return InnerHelper.GetPropertyValue<LayoutOrientation>("Orientation", LayoutOrientation.Horizontal); }
            set { InnerHelper.SetPropertyValue("Orientation", value); }
        }

        public string Size
        {
            get { return InnerHelper.GetPropertyValue<string>("Size", null); }
            set { InnerHelper.SetPropertyValue("Size", value); }
        }

        // The collection name is chosen on each call, before the base runs. A LayoutBase parent
        // gives Items, and any other parent, null included, gives Children. The SplitGroups value
        // from the field initializer holds only until this method first runs.
        protected override void ProcessChildContent(object parent, TagHelperContent childContent)
        {
            if (parent is LayoutBase)
            {
                _collectionName = "Items";
            }
            else
            {
                _collectionName = "Children";
            }
            base.ProcessChildContent(parent, childContent);
        }
    }
}
