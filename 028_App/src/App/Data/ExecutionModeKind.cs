namespace C1.Data
{
    /// <summary>
    /// Where a data action runs in the update session of a rowset session. Written from its
    /// callers (RowsetSession, C1DataTableSource.Dispatch, C1DataSet.PushExecutionMode); no part
    /// declares it.
    /// </summary>
    internal enum ExecutionModeKind
    {
        NotDefined,
        Default,
        Normal,
        Immediate,
        InternalImmediateUpdate,
        Nested,
        AfterCurrent,
        Deferred,
        RootAfterCurrent,
        RootDeferred
    }
}
