/*
 * Write-only filter and sort setters plus Refresh for a data view.
 */
namespace C1.TalleRen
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
