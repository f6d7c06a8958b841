/*
 * Enumerations for data-binding settings, plus two contracts: one gives a binding its document,
 * its parent binding and its location, and the other returns a field's value to a collection
 * owner.
 */
namespace C1.FenleVel.DataBinding
{
	public enum AggregateFuncEnum
	{
		Sum,
		Average,
		Count,
		Min,
		Max,
		CountDistinct,
		First,
		Last,
		Var,
		VarP,
		StDev,
		StDevP,
	}

	public enum CommandTypeEnum
	{
		Text,
		StoredProcedure,
		TableDirect,
	}

	public enum DataProviderEnum
	{
		SQL,
		OLEDB,
		ODBC,
		Oracle,
		XmlFile,
	}

	internal interface IDataBindingOwner
	{
		C1PrintDocument GetDocument();
		C1DataBinding GetParentDataBinding(C1DataBinding child);
		IDocumentLocation GetDocumentLocation();
	}

	public interface IFieldCollectionOwner : ICollectionOwner
	{
		object GetFieldValue(Field field);
	}

	public enum RunningEnum
	{
		Document,
		Group,
	}

	public enum SortDirectionEnum
	{
		Ascending,
		Descending,
	}
}
