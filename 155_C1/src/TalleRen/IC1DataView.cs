/*
 * Internal view with write-only RowFilter and Sort strings plus a Refresh method.
 */
namespace C1.TalleRen
{
	internal interface IC1DataView
	{
		string RowFilter { set; }
		string Sort { set; }
		void Refresh();
	}
}
