/*
 * A keyed collection of Style objects looked up by Name; SetItem replaces the item at an index,
 * and the base class updates its key.
 */
using System.Collections.ObjectModel;
using C1.Framework;

namespace C1.Win.Calendar.UI
{
    internal class ThemeCollection : KeyedCollection<string, Style>
    {
        internal void SetItem(int index, Style item)
        {
            base.SetItem(index, item);
        }

        protected override string GetKeyForItem(Style style)
        {
            return style.Name;
        }
    }
}
