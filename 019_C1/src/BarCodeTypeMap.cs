/*
 * Builds a lookup from each listed BarCodeEnum value to a CodeType value the first time it is
 * read, then caches it in a static field so every later read returns the same dictionary. Callers
 * look up a CodeType by BarCodeEnum key. A key not added here makes the dictionary indexer throw
 * KeyNotFoundException, so a new enum member needs its own Add line.
 */
using System.Collections.Generic;
using C1.BarCode;
using C1.TalleRen;

internal static class BarCodeTypeMap
{
	/// <summary>
	/// Null until CodeTypes is first read. After that it holds the filled map.
	/// </summary>
	private static Dictionary<BarCodeEnum, CodeType> codeTypes;

	internal static Dictionary<BarCodeEnum, CodeType> CodeTypes
	{
		get
		{
			// Once the map is built it is returned as it is, so the 39 Add calls run only on the
			// first read.
			if (codeTypes != null)
				return codeTypes;
			// Each key may be added only once, because Dictionary.Add throws ArgumentException on
			// a duplicate key.
			codeTypes = new Dictionary<BarCodeEnum, CodeType>();
			codeTypes.Add(BarCodeEnum.Ansi39, CodeType.Ansi39);
			codeTypes.Add(BarCodeEnum.Ansi39x, CodeType.Ansi39x);
			codeTypes.Add(BarCodeEnum.Codabar, CodeType.Codabar);
			codeTypes.Add(BarCodeEnum.Code_128_A, CodeType.Code_128_A);
			codeTypes.Add(BarCodeEnum.Code_128_B, CodeType.Code_128_B);
			codeTypes.Add(BarCodeEnum.Code_128_C, CodeType.Code_128_C);
			codeTypes.Add(BarCodeEnum.Code_128auto, CodeType.Code_128auto);
			codeTypes.Add(BarCodeEnum.Code_2_of_5, CodeType.Code_2_of_5);
			codeTypes.Add(BarCodeEnum.Code25intlv, CodeType.Code25intlv);
			codeTypes.Add(BarCodeEnum.Code39, CodeType.Code39);
			codeTypes.Add(BarCodeEnum.Code39x, CodeType.Code39x);
			codeTypes.Add(BarCodeEnum.Code49, CodeType.Code49);
			// The names differ for this pair: the Code93 key maps to CodeType.Code_93.
			codeTypes.Add(BarCodeEnum.Code93, CodeType.Code_93);
			codeTypes.Add(BarCodeEnum.Code93x, CodeType.Code93x);
			codeTypes.Add(BarCodeEnum.DataMatrix, CodeType.DataMatrix);
			codeTypes.Add(BarCodeEnum.EAN_13, CodeType.EAN_13);
			codeTypes.Add(BarCodeEnum.EAN_8, CodeType.EAN_8);
			codeTypes.Add(BarCodeEnum.EAN128FNC1, CodeType.EAN128FNC1);
			codeTypes.Add(BarCodeEnum.IntelligentMail, CodeType.IntelligentMail);
			codeTypes.Add(BarCodeEnum.JapanesePostal, CodeType.JapanesePostal);
			codeTypes.Add(BarCodeEnum.MicroPDF417, CodeType.MicroPDF417);
			codeTypes.Add(BarCodeEnum.MSI, CodeType.MSI);
			// None is a real entry, so looking up BarCodeEnum.None yields CodeType.None instead of
			// failing.
			codeTypes.Add(BarCodeEnum.None, CodeType.None);
			codeTypes.Add(BarCodeEnum.Pdf417, CodeType.Pdf417);
			codeTypes.Add(BarCodeEnum.PostNet, CodeType.PostNet);
			codeTypes.Add(BarCodeEnum.QRCode, CodeType.QRCode);
			codeTypes.Add(BarCodeEnum.RM4SCC, CodeType.RM4SCC);
			codeTypes.Add(BarCodeEnum.RSS14, CodeType.RSS14);
			codeTypes.Add(BarCodeEnum.RSS14Stacked, CodeType.RSS14Stacked);
			codeTypes.Add(BarCodeEnum.RSS14StackedOmnidirectional, CodeType.RSS14StackedOmnidirectional);
			codeTypes.Add(BarCodeEnum.RSS14Truncated, CodeType.RSS14Truncated);
			codeTypes.Add(BarCodeEnum.RSSExpanded, CodeType.RSSExpanded);
			codeTypes.Add(BarCodeEnum.RSSExpandedStacked, CodeType.RSSExpandedStacked);
			codeTypes.Add(BarCodeEnum.RSSLimited, CodeType.RSSLimited);
			codeTypes.Add(BarCodeEnum.UCCEAN128, CodeType.UCCEAN128);
			codeTypes.Add(BarCodeEnum.UPC_A, CodeType.UPC_A);
			codeTypes.Add(BarCodeEnum.UPC_E0, CodeType.UPC_E0);
			codeTypes.Add(BarCodeEnum.UPC_E1, CodeType.UPC_E1);
			codeTypes.Add(BarCodeEnum.Matrix_2_of_5, CodeType.Matrix_2_of_5);
			return codeTypes;
		}
	}
}
