/*
 * Handles the c1-view-field-collection tag, exposing MaxItems and Items as plain attributes; Items
 * is written as a comma-separated list of field keys.
 */
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Collections.Generic;
using System.Linq;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Used to speficy the MaxItems and Items for the ViewFieldCollection
    /// </summary>
    [HtmlTargetElement("c1-view-field-collection")]
    public class ViewFieldCollectionTagHelper : SettingTagHelper<PivotFieldCollection>
    {
        public int? MaxItems
        {
            get
            {
                return InnerHelper.GetPropertyValue<int?>(nameof(MaxItems), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MaxItems), value);
            }
        }

        public string Items
        {
            get
            {
                // Joins the stored fields' keys with commas, so keys A and B give "A,B". It
                // returns null if Items was never set.
                var items = InnerHelper.GetPropertyValue<List<PivotFieldBase>>(nameof(PivotFieldCollection.Items), null);
                return items == null ? null : string.Join(",", items.Select(pf => pf.Key));
            }
            set
            {
                // Splits on commas and drops duplicates before ViewFieldCollection builds the
                // items, so "A,B,A" yields A and B in that order.
                var viewCollection = new ViewFieldCollection();
                viewCollection.SetItems(value.Split(',').Distinct().ToArray());
                InnerHelper.SetPropertyValue(nameof(PivotFieldCollection.Items), viewCollection.Items);
            }
        }
    }
}
