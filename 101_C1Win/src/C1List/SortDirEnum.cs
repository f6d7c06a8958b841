/*
 * Sort directions as ints: None 0, ASC 1 and DESC 2.
 */
namespace C1.Win.C1List
{
	public enum SortDirEnum
	{
		None = 0,
		ASC = 1,
		DESC = 2,
	};
}
