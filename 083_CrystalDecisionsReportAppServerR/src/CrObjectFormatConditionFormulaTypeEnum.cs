/*
 * Identifies which formatting property of a report object a condition formula controls. The
 * choices cover suppression, keep-together, can-grow, alignment, rotation, tooltip, hyperlink, CSS
 * class and display text.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("A2F75FAE-F260-4103-A2E2-1693ECD72EB2")]
	public enum CrObjectFormatConditionFormulaTypeEnum
	{
		crObjectFormatConditionFormulaTypeEnableSuppress = 0,
		crObjectFormatConditionFormulaTypeEnableKeepTogether = 1,
		crObjectFormatConditionFormulaTypeEnableCloseAtPageBreak = 2,
		/// <summary>
		/// Horizontal alignment is 3, but vertical alignment is 12, at the far end. The values
		/// follow no grouping by topic, only their fixed numbers.
		/// </summary>
		crObjectFormatConditionFormulaTypeHorizontalAlignment = 3,
		crObjectFormatConditionFormulaTypeEnableCanGrow = 4,
		crObjectFormatConditionFormulaTypeToolTipText = 5,
		crObjectFormatConditionFormulaTypeRotation = 6,
		crObjectFormatConditionFormulaTypeHyperlink = 7,
		crObjectFormatConditionFormulaTypeCssClass = 8,
		crObjectFormatConditionFormulaTypeDisplayString = 9,
		crObjectFormatConditionFormulaTypeDeltaX = 10,
		crObjectFormatConditionFormulaTypeDeltaWidth = 11,
		crObjectFormatConditionFormulaTypeVerticalAlignment = 12
	}
}
