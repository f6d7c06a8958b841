/*
 * Receives the factory that builds a details row for a given row.
 */
using System;
using System.Windows.Controls;

namespace C1.WPF.Grid
{
    internal interface IDetailsProviderCollection
    {
        void SetCreateDetails(Func<GridRow, GridRow> createDetails);
    }
}
