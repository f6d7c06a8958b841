/*
 * Supplies the localized tooltip texts for the band editor dialog's buttons. Each property calls
 * C1Localizer.GetString with a key prefixed "GridEditor." and an English text as the second
 * argument. Because these are properties rather than constants, the lookup runs again on every
 * read.
 */
namespace C1.Win.C1Sizer.Design
{
	#region GridEditor

	internal static partial class DesignStrings
	{
		/// <summary>
		/// The GridEditor constructor reads all six of these properties when it sets its tooltips.
		/// </summary>
		public static class GridEditor 
		{
			public static string ToolTip_btnInsert
			{
				get { return C1Localizer.GetString("GridEditor.ToolTip_btnInsert", "Insert a new band at the selection"); }
			}
			public static string ToolTip_btnDelete
			{
				get { return C1Localizer.GetString("GridEditor.ToolTip_btnDelete", "Delete the selected bands"); }
			}
			public static string ToolTip_btnEven
			{
				get { return C1Localizer.GetString("GridEditor.ToolTip_btnEven", "Make all bands the same size"); }
			}
			public static string ToolTip_btnClear
			{
				get { return C1Localizer.GetString("GridEditor.ToolTip_btnClear", "Remove all bands"); }
			}
			public static string ToolTip_btnAuto
			{
				get { return C1Localizer.GetString("GridEditor.ToolTip_btnAuto", "Create bands based on child controls"); }
			}
			public static string ToolTip_btnAdd
			{
				get { return C1Localizer.GetString("GridEditor.ToolTip_btnAdd", "Add a new band to the collection"); }
			}
		}
	}
	#endregion GridEditor
}
