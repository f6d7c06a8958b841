namespace C1.Data
{
	/// <summary>
	/// Messages of the storage change (StorageChangeBegin ... StorageChangeEnd) that
	/// DiagramSessionLoader runs. Written from its caller; no part declares it.
	/// </summary>
	internal class ErrorMessages
	{
		internal const string BeforeFlatteningMayHaveBeenCalledOnce = "StorageChanged may be called only once, before the table view rows are set.";
		internal const string FlatteningMayHaveBeenCalledOnce = "StorageChangeEnd may be called only once.";
		internal const string InvalidCrossReferenceObject = "The table view has no table or no rowset.";
		internal const string CannotCallGetDEntityDataRowsOnCacheableRowset = "The rows of a virtual (cached) table view cannot be read this way.";
		internal const string CannotFlattenTableViewDataItemsOnCacheableRowset = "The rows of a virtual (cached) table view cannot be set this way.";
		internal const string InvalidDataItemForSimpleObject = "A row of a simple table view must be a C1DataRow.";
		internal const string InvalidDataItemForCompositeObject = "A row of a composite table view must be a collection of C1DataRows.";
		internal const string InternalExceptionCalledByTableView = "The row collection does not match the tables of the composite table view.";
	}
}
