/*
 * Holds where group rows and group summaries are positioned in the grid's collection.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    internal interface IGroupsProviderCollection
    {
        GridGroupRowPosition GroupRowPosition { get; set; }
        GridGroupSummariesPosition GroupSummariesPosition { get; set; }
    }
}
