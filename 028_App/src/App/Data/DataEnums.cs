/*
 * Declares the shared enums, event delegates and interfaces of the data library. They cover cache
 * and command settings, row actions, states and versions, event and SQL statuses, and the hooks
 * between bound controls, data sources and views. Two of the public enums are bit flags whose
 * combined members are sums of single bits. The internal enums mix readable names with aliases and
 * one-letter names that share or continue the same numbering.
 */
using System;
using System.ComponentModel;

namespace C1.Data
{
    public enum CacheModeEnum
    {
        InWebForms = 0,
        NotCached = 1,
        Always = 2,
        Locked = 3,
    }

    public enum CacheStorageEnum
    {
        File = 0,
        Memory = 1,
    }

    public enum CommandTypeEnum
    {
        Text = 0,
        StoredProcedure = 1,
    }

    public delegate void CurrentRowChangedEventHandler(object sender, CurrentRowChangedEventArgs e);

    public enum DataRowActionEnum
    {
        Nothing = 0,
        BeginEdit = 1,
        EndEdit = 2,
        CancelEdit = 3,
        FirstChange = 4,
        AfterChanges = 5,
        AddNew = 6,
        EndAddNew = 7,
        Delete = 8,
        AcceptChanges = 9,
        RejectChanges = 10,
    }

    /// <summary>
    /// Each member is a distinct bit, so states can be OR-ed together and tested with a mask. The
    /// numbers equal those of System.Data.DataRowState, so a plain cast maps one onto the other.
    /// </summary>
    [Flags]
    public enum DataRowStateEnum
    {
        Added = 4,
        Deleted = 8,
        Detached = 1,
        Modified = 16,
        Unchanged = 2,
    }

    public enum DataRowVersionEnum
    {
        Current = 0,
        Default = 1,
        Original = 2,
        Proposed = 3,
    }

    public delegate void DataSetEventHandler(object sender, DataSetEventArgs e);

    public enum DataSetEventStatusEnum
    {
        Continue = 0,
        Skip = 1,
        ErrorsOccured = 2,
    }

    /// <summary>
    /// The single-bit members combine into the two composite members below, and None (0) is the
    /// empty mask that matches no row. The numbers equal those of System.Data.DataViewRowState.
    /// </summary>
    [Flags]
    public enum DataViewRowStateEnum
    {
        None = 0,
        /// <summary>
        /// OriginalRows is Unchanged | Deleted | ModifiedOriginal: 2 + 8 + 32 = 42.
        /// </summary>
        OriginalRows = 42,
        /// <summary>
        /// CurrentRows is Unchanged | Added | ModifiedCurrent: 2 + 4 + 16 = 22, so a deleted row
        /// (bit 8) never matches it.
        /// </summary>
        CurrentRows = 22,
        Added = 4,
        Deleted = 8,
        ModifiedCurrent = 16,
        ModifiedOriginal = 32,
        Unchanged = 2,
    }

    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    public enum ExecutionModeEnum
    {
        Immediate = 0,
        Deferred = 1,
    }

    public delegate void FetchEventHandler(object sender, FetchEventArgs e);

    public delegate void FieldChangeEventHandler(object sender, FieldChangeEventArgs e);

    public delegate void FillEventHandler(object sender, FillEventArgs e);

    public delegate void GenerateSqlEventHandler(object sender, GenerateSqlEventArgs e);

    public delegate void GetListEventHandler(object sender, GetListEventArgs e);

    /// <summary>
    /// EditorBrowsable Never keeps this interface and the four after it out of IntelliSense lists
    /// while leaving them public.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1ComplexBoundControl
    {
        bool CanAccessRow();
        int Row { get; set; }
        int GetFirstVisibleRow();
        int GetVisibleRowCount();
        void ScrollToRow(int firstVisibleRow, int rowCount);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1DataSource
    {
        void SetBoundControl(object boundControl, string name);
        int GetVirtualSegmentSize();
        void SetVisibleRowCount(int value, string name);
        void BoundControlScrolled();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1DataView
    {
        void SetRowFilter(string value);
        void SetSort(string value);
        void Refresh();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1EditableObject
    {
        void RequestModification();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1GetDataSource
    {
        IC1DataSource GetDataSource();
        IC1DataView GetDataView();
    }

    public enum OperationEnum
    {
        None = 0,
        AddNew = 1,
        Delete = 2,
        Modify = 3,
        Update = 4,
        Initialization = 5,
        Fill = 6,
    }

    public delegate void PositionChangeEventHandler(object sender, PositionChangeEventArgs e);

    public delegate void RowChangeEventHandler(object sender, RowChangeEventArgs e);

    public enum RowChangedTypeEnum
    {
        FieldsChanged = 0,
        CurrentRowChanged = 1,
    }

    /// <summary>
    /// The same names carry different numbers here than in DataSetEventStatusEnum (ErrorsOccured is
    /// 2 there and 1 here), so casting by number between the two changes the meaning.
    /// </summary>
    public enum RowEventStatusEnum
    {
        Continue = 0,
        ErrorsOccured = 1,
        SkipAllRemainingRows = 2,
        SkipCurrentRow = 3,
    }

    public delegate void RowUpdateEventHandler(object sender, RowUpdateEventArgs e);

    public enum RunsAtEnum
    {
        DirectClient = 0,
        TwoTierClient = 1,
        ThreeTierServer = 2,
        ThreeTierClient = 3,
        WebForms = 4,
    }

    public enum SortComparisonMode
    {
        C1Data = 0,
        AdoNet = 1,
        Ordinal = 2,
    }

    public enum SqlResultStatusEnum
    {
        Succeeded = 0,
        InsertFailed = 1,
        DeleteFailed = 2,
        UpdateFailed = 3,
        SelectFailed = 4,
        ConcurrencyConflict = 5,
    }

    /// <summary>
    /// The numbering jumps from Request (4) to AddNew (8), so no member has the values 5 to 7.
    /// </summary>
    internal enum ChangeReason
    {
        Unknown = 0,
        First = 1,
        Second = 2,
        Third = 3,
        // The phases and kinds the data actions are created and dispatched with. A root action
        // (Request) gets its children from the rowsets' AttachReferences in the phases Pre, Main
        // and Post, which the actions' Perform calls Validate, Apply and Commit.
        Pre = First,
        Main = Second,
        Post = Third,
        /// <summary>
        /// Validate, Pre and First are one value (1), as are Apply, Main and Second (2), and
        /// Commit, Post and Third (3). Names in a group compare equal, and a switch can carry a
        /// case for only one name of each group.
        /// </summary>
        Validate = Pre,
        Apply = Main,
        Commit = Post,
        Request = 4,
        AddNew = 8,
        Direct = 9,
        LeavingRow = 10,
        PositionTracking = 11,
        NotDefined = 12,
        Parent = 13,
        Child = 14,
        Constraint = 15,
    }

    internal enum ChangeOrigin
    {
        Grid = 0,
        Tree = 1,
        Chart = 2,
        // The origins the rowsets' change notices are sent with.
        Direct = 3,
        None = 4,
        Internal = 5,
        Local = 6,
        // The one-letter origins the rowsets and lists pass.
        a = 7,
        b = 8,
        c = 9,
        e = 10,
    }

    internal delegate void ItemChangedEventHandler(object sender, UniqueNameEventArgs e);

    /// <summary>
    /// The one-letter members continue after Sort (11) with 12 to 18, so none of them shares a
    /// value with a named kind.
    /// </summary>
    internal enum AggregateKind
    {
        None = 0,
        Add = 1,
        Remove = 2,
        Update = 3,
        Rename = 4,
        Move = 5,
        Copy = 6,
        Reorder = 7,
        Group = 8,
        Ungroup = 9,
        Filter = 10,
        Sort = 11,
        // The one-letter kinds the expression engine switches on.
        b = 12,
        c = 13,
        d = 14,
        e = 15,
        f = 16,
        g = 17,
        h = 18,
    }

    internal enum ErrorKind
    {
        None = 0,
        Warning = 1,
        Error = 2,
        Fatal = 3,
        Unknown = 4,
    }

    internal interface ICalculationContext
    {
        bool IsRowSelected(int row);
        bool IsRowVisible(int row);
        void SelectRow(int row);
        int GetRowCount();
    }

    /// <summary>
    /// Every member is negative, from -1 down to -6, so a test for a value below zero sets them
    /// apart from any non-negative int.
    /// </summary>
    internal enum RowState2
    {
        Missing = -1,
        Ambiguous = -2,
        Invalid = -3,
        a = -4,
        b = -5,
        c = -6,
    }

    /// <summary>
    /// Members take either a position (NotifyItemChanged, and InsertRow's index) or the DataItem
    /// itself (NotifyRowChanged). The ListChangedType argument from System.ComponentModel gives the
    /// kind of change.
    /// </summary>
    internal interface DerivedView
    {
        void NotifyItemChanged(ListChangedType changeType, int index);
        void NotifyRowChanged(ListChangedType changeType, DataItem row);
        void InsertRow(DataItem row, int index);
        bool HasIdenticalRows { get; }
        DataItem ParentRow { get; }
        void SetSuspended(bool suspended);
        void SetModified(bool modified);
        void Refresh(bool defer);
    }
}
