/*
 * Collection owner that also returns a value for a given Field.
 */
namespace C1.FenleVel.DataBinding
{
	public interface IFieldCollectionOwner : ICollectionOwner
	{
		object GetFieldValue(Field field);
	}
}
