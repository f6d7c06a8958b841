/*
 * Fills a C1ViewColumn's item list from its column style's effective lookup items, adding each one
 * as a stored value and shown text pair. SupportsCustomValues returns false for this collection.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization.Advanced;
using C1.Util.Licensing;
using System.Drawing.Drawing2D;

namespace C1.C1DataExtender
{
    internal class LookupItemLoader : ItemCollectionBase
    {
        internal LookupItemLoader(C1ViewColumn column) : base(column)
        {
        }

        protected override void PopulateItems()
        {
            LookupItemList items = Column.ColumnStyle.ItemListEffective;
            bool isFixedLookup = (Column.ColumnStyle.ItemListType == ItemListTypeEnum.FixedLookup);
            foreach (LookupItem item in items)
            {
                // Under FixedLookup an item with value 3 and display text Red stores 3 and shows
                // Red; under any other list type it stores and shows 3.
                if (isFixedLookup)
                {
                    AddItem(item.Value, item.DisplayValue);
                }
                else
                {
                    AddItem(item.Value, item.Value);
                }
            }
        }

        protected override bool SupportsCustomValues()
        {
            return false;
        }

    }
}
