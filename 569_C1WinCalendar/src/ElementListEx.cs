/*
 * Turns an element list into the visible children that can be exposed to accessibility clients.
 */
using C1.Framework;
using C1.Framework.Accessibility;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.Calendar
{
    /// <summary>
    /// Provides supplement methods for <see cref="ElementList"/> type.
    /// </summary>
    internal static class ElementListEx
    {
        internal static List<IAccessibleElement> GetAccessibleChildren(this ElementList elementList)
        {
            // Null entries and hidden elements are dropped before the accessible-type filter, and
            // list order is kept.
            return elementList.Cast<Element>()
                   .Where(x => x is not null && x.Visible)
                   .OfType<IAccessibleElement>()
                   .ToList();
        }
    }
}
