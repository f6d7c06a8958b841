/*
 * Internal enum of five property names with consecutive integer values.
 */
namespace C1.Win.C1List.Designer
{
	internal enum PropertiesEnum
	{
		/// <summary>
		/// Later members count up from 14, so DisplayColumns is 18.
		/// </summary>
		DataColumns = 14,
		Grid,
		Splits,
		Styles,
		DisplayColumns
	}
}
