/*
 * Declares an internal view contract with write-only RowFilter and Sort strings and a
 * parameterless Refresh method.
 */
namespace C1.Win.TalleRen
{
	internal interface IC1DataView
	{
		string RowFilter
		{
			set;
		}

		string Sort
		{
			set;
		}

		void Refresh();
	}
}
