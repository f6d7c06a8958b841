/*
 * Builds a dictionary that translates each listed BarCodeEnum value into the C1.BarCode.CodeType
 * member with the same name, and caches it. The first read of CodeTypeMap fills the table, and
 * every later read returns that same instance. A value left out of the table is not translated:
 * the dictionary indexer throws KeyNotFoundException for it, and TryGetValue returns false.
 */
using System.Collections.Generic;
using C1.FenleVel.BarCode;

internal static class BarCodeTypeMap
{
	/// <summary>
	/// Stays null until the first read of CodeTypeMap, and holds the filled table after that.
	/// </summary>
	private static Dictionary<BarCodeEnum, C1.BarCode.CodeType> _mapping;
	internal static Dictionary<BarCodeEnum, C1.BarCode.CodeType> CodeTypeMap
	{
		get 
		{
			// Once the table is built, this check returns it without rebuilding, so the Add calls
			// below run only on the first read.
			if (_mapping != null)
				return _mapping;

			// Dictionary.Add throws ArgumentException on a repeated key, so listing an enum value
			// twice here would make the first read of CodeTypeMap fail.
			_mapping = new Dictionary<BarCodeEnum,C1.BarCode.CodeType>();
			_mapping.Add(BarCodeEnum.Ansi39, C1.BarCode.CodeType.Ansi39);
			_mapping.Add(BarCodeEnum.Ansi39x, C1.BarCode.CodeType.Ansi39x);
			_mapping.Add(BarCodeEnum.Codabar, C1.BarCode.CodeType.Codabar);
			_mapping.Add(BarCodeEnum.Code_128_A, C1.BarCode.CodeType.Code_128_A);
			_mapping.Add(BarCodeEnum.Code_128_B, C1.BarCode.CodeType.Code_128_B);
			_mapping.Add(BarCodeEnum.Code_128_C, C1.BarCode.CodeType.Code_128_C);
			_mapping.Add(BarCodeEnum.Code_128auto, C1.BarCode.CodeType.Code_128auto);
			_mapping.Add(BarCodeEnum.Code_2_of_5, C1.BarCode.CodeType.Code_2_of_5);
			_mapping.Add(BarCodeEnum.Code25intlv, C1.BarCode.CodeType.Code25intlv);
			_mapping.Add(BarCodeEnum.Code39, C1.BarCode.CodeType.Code39);
			_mapping.Add(BarCodeEnum.Code39x, C1.BarCode.CodeType.Code39x);
			_mapping.Add(BarCodeEnum.Code49, C1.BarCode.CodeType.Code49);
			_mapping.Add(BarCodeEnum.Code93, C1.BarCode.CodeType.Code93);
			_mapping.Add(BarCodeEnum.Code93x, C1.BarCode.CodeType.Code93x);
			_mapping.Add(BarCodeEnum.DataMatrix, C1.BarCode.CodeType.DataMatrix);
			_mapping.Add(BarCodeEnum.EAN_13, C1.BarCode.CodeType.EAN_13);
			_mapping.Add(BarCodeEnum.EAN_8, C1.BarCode.CodeType.EAN_8);
			_mapping.Add(BarCodeEnum.EAN128FNC1, C1.BarCode.CodeType.EAN128FNC1);
			_mapping.Add(BarCodeEnum.IntelligentMail, C1.BarCode.CodeType.IntelligentMail);
			_mapping.Add(BarCodeEnum.JapanesePostal, C1.BarCode.CodeType.JapanesePostal);
			_mapping.Add(BarCodeEnum.MicroPDF417, C1.BarCode.CodeType.MicroPDF417);
			_mapping.Add(BarCodeEnum.MSI, C1.BarCode.CodeType.MSI);
			// None is mapped too, so a "no barcode" setting translates like any other value
			// instead of being missing from the table.
			_mapping.Add(BarCodeEnum.None, C1.BarCode.CodeType.None);
			_mapping.Add(BarCodeEnum.Pdf417, C1.BarCode.CodeType.Pdf417);
			_mapping.Add(BarCodeEnum.PostNet, C1.BarCode.CodeType.PostNet);
			_mapping.Add(BarCodeEnum.QRCode, C1.BarCode.CodeType.QRCode);
			_mapping.Add(BarCodeEnum.RM4SCC, C1.BarCode.CodeType.RM4SCC);
			_mapping.Add(BarCodeEnum.RSS14, C1.BarCode.CodeType.RSS14);
			_mapping.Add(BarCodeEnum.RSS14Stacked, C1.BarCode.CodeType.RSS14Stacked);
			_mapping.Add(BarCodeEnum.RSS14StackedOmnidirectional, C1.BarCode.CodeType.RSS14StackedOmnidirectional);
			_mapping.Add(BarCodeEnum.RSS14Truncated, C1.BarCode.CodeType.RSS14Truncated);
			_mapping.Add(BarCodeEnum.RSSExpanded, C1.BarCode.CodeType.RSSExpanded);
			_mapping.Add(BarCodeEnum.RSSExpandedStacked, C1.BarCode.CodeType.RSSExpandedStacked);
			_mapping.Add(BarCodeEnum.RSSLimited, C1.BarCode.CodeType.RSSLimited);
			_mapping.Add(BarCodeEnum.UCCEAN128, C1.BarCode.CodeType.UCCEAN128);
			_mapping.Add(BarCodeEnum.UPC_A, C1.BarCode.CodeType.UPC_A);
			_mapping.Add(BarCodeEnum.UPC_E0, C1.BarCode.CodeType.UPC_E0);
			_mapping.Add(BarCodeEnum.UPC_E1, C1.BarCode.CodeType.UPC_E1);
			_mapping.Add(BarCodeEnum.Matrix_2_of_5, C1.BarCode.CodeType.Matrix_2_of_5);
			// The table is returned as a mutable Dictionary, so a caller that adds or removes
			// entries changes the shared mapping for every later caller.
			return _mapping;
		}
	}
}
