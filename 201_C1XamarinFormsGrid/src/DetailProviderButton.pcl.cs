/*
 * Toggle button that flips the detail row for its cell range's row through the provider.
 */
using System;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    internal class DetailProviderButton : C1ToggleButton
    {
        internal FlexGridDetailProvider Provider { get; set; }
        internal GridCellRange Range { get; set; }

        /// <summary>
        /// Provider and Range must both be set first; the visibility check decides between hiding
        /// and showing.
        /// </summary>
        internal void OnClick()
        {
            bool isCurrent = Provider.IsDetailVisible(Range.Row);
            if (isCurrent)
            {
                Provider.HideDetail(Range.Row);
            }
            else
            {
                Provider.ShowDetail(Range.Row);
            }
        }
    }
}
