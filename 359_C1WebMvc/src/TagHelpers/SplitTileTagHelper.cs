/*
 * Binds the c1-split-tile element to a split tile, adding size attributes to the inherited tile
 * ones. It switches its collection name by parent type before child content is processed.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-split-tile")]
    public class SplitTileTagHelper : TileTagHelper<SplitTile>
    {
        private string _collectionName = "SplitTiles";
        protected override string CollectionName => _collectionName;

        public int MinSize
        {
            get { return InnerHelper.GetPropertyValue<int>("MinSize", 0); }
            set { InnerHelper.SetPropertyValue("MinSize", value); }
        }

        public string Size
        {
            get { return InnerHelper.GetPropertyValue<string>("Size", null); }
            set { InnerHelper.SetPropertyValue("Size", value); }
        }

        /// <summary>
        /// This override keeps the base get and set but carries EditorBrowsable Never, which hides
        /// the member from editor completion lists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int MaxResizeWidth
        {
            get { return InnerHelper.GetPropertyValue<int>("MaxResizeWidth", 0); }
            set { InnerHelper.SetPropertyValue("MaxResizeWidth", value); }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int MaxResizeHeight
        {
            get { return InnerHelper.GetPropertyValue<int>("MaxResizeHeight", 0); }
            set { InnerHelper.SetPropertyValue("MaxResizeHeight", value); }
        }

        /// <summary>
        /// As in the split group helper, a LayoutBase parent selects Items and any other parent,
        /// null included, selects Children. The choice is stored in the field before the base call,
        /// so the base sees the new name.
        /// </summary>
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
