/*
 * Tags each paragraph element as a field, text or tab. Invalid is 0, so a zero-filled value reads
 * as Invalid.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("8812689C-B3CD-4F8F-808D-952DB2BD7E6D")]
	public enum CrParagraphElementKindEnum
	{
		crParagraphElementKindInvalid = 0,
		crParagraphElementKindField = 1,
		crParagraphElementKindText = 2,
		crParagraphElementKindTab = 3,
	}
}
