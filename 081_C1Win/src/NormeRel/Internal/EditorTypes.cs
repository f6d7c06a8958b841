// Types of the editor written from their callers in 081_C1Win (no part holds them): the item kinds the editor's
// dialogs and context menu work on, the table commands and selection shapes of the table helper, the previews and
// modes of the style editor, the browser's change, drag and drop event delegates, the tool strips' shortcut
// modifiers, and the web browser control's automation interface the ActiveX host drives.
using System;
using System.Runtime.InteropServices;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>The kinds of document items the editor inserts and edits through its item dialogs.</summary>
    internal enum XHTMLTagIndexes
    {
        Hyperlink,
        Bookmark,
        Anchor,
        Image,
        Object,
        Table,
        TableRow,
        TableColumn,
        TableCell
    }

    /// <summary>The table commands of the table helper, the context menu and the table tool strip.</summary>
    internal enum TableAction
    {
        InsertAbove,
        InsertBelow,
        InsertBefore,
        InsertAfter,
        DeleteRows,
        DeleteColumns,
        DeleteTable,
        Merge,
        Split
    }

    /// <summary>The shape of a table selection, from the whole table down to one cell.</summary>
    internal enum TableSelectionType
    {
        Table,
        SingleCell,
        WholeRow,
        CellsWithinRow,
        WholeColumn,
        CellsWithinColumn,
        RowsRange,
        ColumnsRange,
        CellsRange
    }

    /// <summary>The sample a style preview draws.</summary>
    internal enum PreviewType
    {
        SingleLine,
        Paragraph,
        List,
        Table,
        TableRow,
        TableColumn,
        TableCell
    }

    /// <summary>The element kind the style editor edits: text formatting or one of the item kinds.</summary>
    internal enum StyleEditorMode
    {
        Formatting,
        Image,
        FlashMovie,
        Table,
        TableRow,
        TableColumn,
        TableCell
    }

    internal delegate void NotifyChangeEventHandler(object sender, NotifyChangeEventArgs e);

    internal delegate void NotifyDragEventHandler(object sender, NotifyDragEventArgs e);

    internal delegate void NotifyDropEventHandler(object sender, NotifyDropEventArgs e);

    public enum tagREADYSTATE
    {
        READYSTATE_UNINITIALIZED = 0,
        READYSTATE_LOADING = 1,
        READYSTATE_LOADED = 2,
        READYSTATE_INTERACTIVE = 3,
        READYSTATE_COMPLETE = 4
    }

    /// <summary>The web browser control's automation interface (SDK exdisp.idl), bound by name through IDispatch.</summary>
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    internal interface IWebBrowser2
    {
        void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
        object Document { get; }
        tagREADYSTATE ReadyState { get; }
    }
}

namespace C1.Win.NormeRel.ToolStrips
{
    /// <summary>The modifier keys of a tool strip shortcut; a combination holds each key's bit.</summary>
    [Flags]
    internal enum Modifiers
    {
        None = 0,
        Control = 1,
        Alt = 2,
        Shift = 4,
        ControlShift = Control | Shift
    }
}
