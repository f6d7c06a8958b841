/*
 * Three part kinds with int values: Main 0, Aux 1 and Extra 2.
 */
namespace C1.Win.C1List
{
	internal enum ListPartKind
	{
		Main = 0,
		Aux = 1,
		Extra = 2,
	}
}
