/*
 * Translates each BarCodeEnum value into the matching CodeType from the C1.BarCode library through
 * one lookup table. The table is built on the first read of MappingCodeTypeToBarCodeEnum and
 * cached in a static field, so every later read returns that same dictionary instance. Keys are
 * BarCodeEnum values and values are CodeType values.
 */
using System.Collections.Generic;
using C1.TalleRen;
using C1.BarCode;
using System.Windows.Forms;

namespace C1.FenleVel.Util 
{
    internal static class BarCodeExUtils
    {
        /// <summary>
        /// Stays null until the first read of the property. After that it holds the one shared
        /// table that every caller receives.
        /// </summary>
        static Dictionary<BarCodeEnum, CodeType> _mappingCodeTypeToBarCodeEnum;
        /// <summary>
        /// Callers get the live cached dictionary, so any entry they add or remove changes the
        /// mapping for all later readers. A BarCodeEnum value that is not listed below has no
        /// entry: the indexer throws KeyNotFoundException for it, and TryGetValue returns false.
        /// </summary>
        internal static Dictionary<BarCodeEnum, CodeType> MappingCodeTypeToBarCodeEnum
        {
            get
            {
                // This early return is what keeps the table from being rebuilt. Without it, each
                // read would allocate a new dictionary and replace the cached one.
                if (_mappingCodeTypeToBarCodeEnum != null)
                    return _mappingCodeTypeToBarCodeEnum;

                // Dictionary.Add throws ArgumentException on a repeated key, so every BarCodeEnum
                // value may appear only once in this list.
                _mappingCodeTypeToBarCodeEnum = new Dictionary<BarCodeEnum, CodeType>();
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Ansi39, CodeType.Ansi39);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Ansi39x, CodeType.Ansi39x);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Codabar, CodeType.Codabar);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code_128_A, CodeType.Code_128_A);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code_128_B, CodeType.Code_128_B);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code_128_C, CodeType.Code_128_C);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code_128auto, CodeType.Code_128auto);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code_2_of_5, CodeType.Code_2_of_5);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code25intlv, CodeType.Code25intlv);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code39, CodeType.Code39);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code39x, CodeType.Code39x);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code49, CodeType.Code49);
                // Code93 is the one pair here whose names differ. It maps to CodeType.Code_93,
                // while Code93x below maps to CodeType.Code93x.
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code93, CodeType.Code_93);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code93x, CodeType.Code93x);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.DataMatrix, CodeType.DataMatrix);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.EAN_13, CodeType.EAN_13);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.EAN_8, CodeType.EAN_8);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.EAN128FNC1, CodeType.EAN128FNC1);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.IntelligentMail, CodeType.IntelligentMail);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.JapanesePostal, CodeType.JapanesePostal);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.MicroPDF417, CodeType.MicroPDF417);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.MSI, CodeType.MSI);
                // None is mapped like any other value, so looking up BarCodeEnum.None yields
                // CodeType.None instead of failing.
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.None, CodeType.None);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Pdf417, CodeType.Pdf417);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.PostNet, CodeType.PostNet);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.QRCode, CodeType.QRCode);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RM4SCC, CodeType.RM4SCC);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSS14, CodeType.RSS14);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSS14Stacked, CodeType.RSS14Stacked);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSS14StackedOmnidirectional, CodeType.RSS14StackedOmnidirectional);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSS14Truncated, CodeType.RSS14Truncated);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSSExpanded, CodeType.RSSExpanded);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSSExpandedStacked, CodeType.RSSExpandedStacked);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSSLimited, CodeType.RSSLimited);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.UCCEAN128, CodeType.UCCEAN128);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.UPC_A, CodeType.UPC_A);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.UPC_E0, CodeType.UPC_E0);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.UPC_E1, CodeType.UPC_E1);
                _mappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Matrix_2_of_5, CodeType.Matrix_2_of_5);
                // After this point the table holds 39 entries, running from Ansi39 through
                // Matrix_2_of_5.
                return _mappingCodeTypeToBarCodeEnum;
            }
        }
    }
}
