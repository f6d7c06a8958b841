namespace C1.WPF.FlexGrid

{
    [System.Obsolete("This class was renamed to C1.WPF.Grid.FlexGrid.", true)]
    public class BrateTra
    {
    }

    [System.Obsolete("This class was renamed to C1.WPF.Grid.GridCellRange.", true)]
    public class CellRange
    {
    }

    [System.Obsolete("This class was renamed to C1.WPF.Grid.GridCellType.", true)]
    public class CellType
    {
    }

    [System.Obsolete("This class was renamed to C1.WPF.Grid.GridRow.", true)]
    public class Row
    {
    }

    [System.Obsolete("This class was renamed to C1.WPF.Grid.GridColumn.", true)]
    public class Column
    {
    }

    [System.Obsolete("This class was renamed to C1.WPF.Grid.GridGroupRow.", true)]
    public class GroupRow
    {
    }

    [System.Obsolete("This class was renamed to C1.WPF.Grid.GridCellRangeEventArgs.", true)]
    public class CellRangeEventArgs
    {
    }

    [System.Obsolete("This class was renamed to C1.WPF.Grid.GridCellEditEventArgs.", true)]
    public class CellEditEventArgs
    {
    }

    [System.Obsolete("This enum was renamed to C1.WPF.Grid.GridHeadersVisibility.", true)]
    public class HeadersVisibility
    {
    }

    [System.Obsolete("This enum was renamed to C1.WPF.Grid.GridSelectionMode.", true)]
    public class SelectionMode
    {
    }

    [System.Obsolete("This enum was renamed to C1.WPF.Grid.GridAllowDragging.", true)]
    public class AllowDragging
    {
    }

    [System.Obsolete("This enum was renamed to C1.WPF.Grid.GridAllowResizing.", true)]
    public class AllowResizing
    {
    }

    [System.Obsolete("This enum was renamed to C1.WPF.Grid.GridAllowMerging.", true)]
    public class AllowMerging
    {
    }

    [System.Obsolete("This class was renamed to C1.WPF.Grid.GridScaleMode.", true)]
    public class ScaleMode
    {
    }

    [System.Obsolete("This class was renamed to C1.WPF.Grid.GridPrintParameters.", true)]
    public class PrintParameters
    {
    }
}
