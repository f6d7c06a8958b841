/*
 * Turns a bar code error code into message text by reading the matching property of the
 * C1_Silverlight_BarCode resource class. Each listed code reads the property with the same name
 * after an Error_ prefix. Any other code yields the text the caller passes in, so every call
 * returns something without throwing.
 */
using C1.BarCode;
using C1.Silverlight.BarCode.Resources;

namespace C1.Xaml.BarCode {
    internal static class Strings {
        /// <summary>
        /// defaultVaue is returned unchanged for any code not listed. It is also the initial value
        /// of str, though every branch of the switch assigns str again.
        /// </summary>
        internal static string GetError(BarCodeException.EnumErrorCode code, string defaultVaue) {
            string str = defaultVaue;
            // Exactly one branch runs per call, and each reads its resource property at call time.
            switch (code) {
                // A code added to BarCodeException.EnumErrorCode needs its own case and resource
                // property here; otherwise it falls to default and the caller's text is shown.
                case BarCodeException.EnumErrorCode.BadValue:
                    str = C1_Silverlight_BarCode.Error_BadValue;
                    break;
                case BarCodeException.EnumErrorCode.Code49GroupNo:
                    str = C1_Silverlight_BarCode.Error_Code49GroupNo;
                    break;
                // The DataMatrix codes (file identifier, structure number and the separate invalid
                // structure number check) each read their own resource property.
                case BarCodeException.EnumErrorCode.DataMatrixFileIdentifier:
                    str = C1_Silverlight_BarCode.Error_DataMatrixFileIdentifier;
                    break;
                case BarCodeException.EnumErrorCode.DataMatrixStructureNumber:
                    str = C1_Silverlight_BarCode.Error_DataMatrixStructureNumber;
                    break;
                case BarCodeException.EnumErrorCode.InvalidStructureNumberDM:
                    str = C1_Silverlight_BarCode.Error_InvalidStructureNumberDM;
                    break;
                case BarCodeException.EnumErrorCode.InternalErrorAtoL:
                    str = C1_Silverlight_BarCode.Error_InternalErrorAtoL;
                    break;
                case BarCodeException.EnumErrorCode.InternalErrorPDF417CodeConv:
                    str = C1_Silverlight_BarCode.Error_InternalErrorPDF417CodeConv;
                    break;
                // The five MicroPDF417 codes cover compaction mode, file ID and three segment
                // checks, and each maps one to one onto its own Error_ property.
                case BarCodeException.EnumErrorCode.MicroPDF417CompactionMode:
                    str = C1_Silverlight_BarCode.Error_MicroPDF417CompactionMode;
                    break;
                case BarCodeException.EnumErrorCode.MicroPDF417FileID:
                    str = C1_Silverlight_BarCode.Error_MicroPDF417FileID;
                    break;
                case BarCodeException.EnumErrorCode.MicroPDF417SegmentCount:
                    str = C1_Silverlight_BarCode.Error_MicroPDF417SegmentCount;
                    break;
                case BarCodeException.EnumErrorCode.MicroPDF417SegmentIndex:
                    str = C1_Silverlight_BarCode.Error_MicroPDF417SegmentIndex;
                    break;
                case BarCodeException.EnumErrorCode.MicroPDF417SegmentIndexCount:
                    str = C1_Silverlight_BarCode.Error_MicroPDF417SegmentIndexCount;
                    break;
                // NoMoreConnection, NoMoreGroup and OverConnection are distinct codes with
                // distinct resource properties; none of them shares a message with another code.
                case BarCodeException.EnumErrorCode.NoMoreConnection:
                    str = C1_Silverlight_BarCode.Error_NoMoreConnection;
                    break;
                case BarCodeException.EnumErrorCode.NoMoreGroup:
                    str = C1_Silverlight_BarCode.Error_NoMoreGroup;
                    break;
                case BarCodeException.EnumErrorCode.NotHaveValue:
                    str = C1_Silverlight_BarCode.Error_NotHaveValue;
                    break;
                case BarCodeException.EnumErrorCode.OverConnection:
                    str = C1_Silverlight_BarCode.Error_OverConnection;
                    break;
                case BarCodeException.EnumErrorCode.ParameterError:
                    str = C1_Silverlight_BarCode.Error_ParameterError;
                    break;
                // Together with InternalErrorPDF417CodeConv above, these three PDF417 codes for
                // column, error level and row map to PDF417 messages.
                case BarCodeException.EnumErrorCode.PDF417Col:
                    str = C1_Silverlight_BarCode.Error_PDF417Col;
                    break;
                case BarCodeException.EnumErrorCode.PDF417ErrorLevel:
                    str = C1_Silverlight_BarCode.Error_PDF417ErrorLevel;
                    break;
                case BarCodeException.EnumErrorCode.PDF417Row:
                    str = C1_Silverlight_BarCode.Error_PDF417Row;
                    break;
                // For QR Code, the connection number and the separate version checks for Model 1
                // and Model 2 each get their own message.
                case BarCodeException.EnumErrorCode.QRCodeConnectionNo:
                    str = C1_Silverlight_BarCode.Error_QRCodeConnectionNo;
                    break;
                case BarCodeException.EnumErrorCode.QRCodeModel1Version:
                    str = C1_Silverlight_BarCode.Error_QRCodeModel1Version;
                    break;
                case BarCodeException.EnumErrorCode.QRCodeModel2Version:
                    str = C1_Silverlight_BarCode.Error_QRCodeModel2Version;
                    break;
                case BarCodeException.EnumErrorCode.RSSExpandedStackedCount:
                    str = C1_Silverlight_BarCode.Error_RSSExpandedStackedCount;
                    break;
                case BarCodeException.EnumErrorCode.TooBigValue:
                    str = C1_Silverlight_BarCode.Error_TooBigValue;
                    break;
                case BarCodeException.EnumErrorCode.ValueError:
                    str = C1_Silverlight_BarCode.Error_ValueError;
                    break;
                // Unlisted codes keep the caller's text, which is null if the caller passes null;
                // no exception is raised for an unknown code.
                default:
                    str = defaultVaue;
                    break;
            }
            return str;
        }
    }
}
