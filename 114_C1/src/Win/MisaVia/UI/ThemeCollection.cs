/*
 * Holds themes keyed by their Name, so adding a second theme with an existing name throws.
 */
using System.Collections.ObjectModel;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    internal class ThemeCollection : KeyedCollection<string, Theme>
    {
        #region --Constructors and overrides--

        public ThemeCollection()
        {
        }

        protected override string GetKeyForItem(Theme item)
        {
            return item.Name;
        }

        #endregion
    }
}
