// Written from its caller (DataRowListener): the texts of LiveLinq's errors, in English.
namespace C1.LiveLinq
{
	internal static class EMCommon
	{
		internal const string RowListener_TableIsNull = "The row belongs to no table.";
	}
}
