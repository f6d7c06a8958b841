/*
 * Turns a barcode error code into a localized message by reading the matching property of the
 * C1_Silverlight_BarCode resource class; codes with no case here fall back to the text the caller
 * supplies.
 */
using System;
using C1.BarCode;
using C1.Silverlight.BarCode.Resources;

namespace C1.Xaml.BarCode
{
  static class Strings
  {
    /// <summary>
    /// Each property read goes through the shared ResourceManager with the resource class's
    /// Culture, so the language is decided at call time; when that Culture is null the
    /// ResourceManager uses the current UI culture.
    /// </summary>
    internal static string GetError(BarCodeException.EnumErrorCode code, string defaultVaue)
    {
      String result = defaultVaue;
      switch (code)
      {
        // Each case pairs an enum member with the resource property named after it with an Error_
        // prefix; a new code needs both a resource entry with its generated property and a case
        // here.
        case BarCodeException.EnumErrorCode.BadValue:
          // A key missing from the resources makes GetString return null, and that null is
          // returned rather than the default, since only unlisted codes reach the default branch.
          result = C1_Silverlight_BarCode.Error_BadValue;
          break;
        case BarCodeException.EnumErrorCode.Code49GroupNo:
          result = C1_Silverlight_BarCode.Error_Code49GroupNo;
          break;
        case BarCodeException.EnumErrorCode.DataMatrixFileIdentifier:
          result = C1_Silverlight_BarCode.Error_DataMatrixFileIdentifier;
          break;
        case BarCodeException.EnumErrorCode.DataMatrixStructureNumber:
          result = C1_Silverlight_BarCode.Error_DataMatrixStructureNumber;
          break;
        case BarCodeException.EnumErrorCode.InvalidStructureNumberDM:
          result = C1_Silverlight_BarCode.Error_InvalidStructureNumberDM;
          break;
        case BarCodeException.EnumErrorCode.InternalErrorAtoL:
          result = C1_Silverlight_BarCode.Error_InternalErrorAtoL;
          break;
        case BarCodeException.EnumErrorCode.InternalErrorPDF417CodeConv:
          result = C1_Silverlight_BarCode.Error_InternalErrorPDF417CodeConv;
          break;
        case BarCodeException.EnumErrorCode.MicroPDF417CompactionMode:
          result = C1_Silverlight_BarCode.Error_MicroPDF417CompactionMode;
          break;
        case BarCodeException.EnumErrorCode.MicroPDF417FileID:
          result = C1_Silverlight_BarCode.Error_MicroPDF417FileID;
          break;
        case BarCodeException.EnumErrorCode.MicroPDF417SegmentCount:
          result = C1_Silverlight_BarCode.Error_MicroPDF417SegmentCount;
          break;
        case BarCodeException.EnumErrorCode.MicroPDF417SegmentIndex:
          result = C1_Silverlight_BarCode.Error_MicroPDF417SegmentIndex;
          break;
        case BarCodeException.EnumErrorCode.MicroPDF417SegmentIndexCount:
          result = C1_Silverlight_BarCode.Error_MicroPDF417SegmentIndexCount;
          break;
        case BarCodeException.EnumErrorCode.NoMoreConnection:
          result = C1_Silverlight_BarCode.Error_NoMoreConnection;
          break;
        case BarCodeException.EnumErrorCode.NoMoreGroup:
          result = C1_Silverlight_BarCode.Error_NoMoreGroup;
          break;
        case BarCodeException.EnumErrorCode.NotHaveValue:
          result = C1_Silverlight_BarCode.Error_NotHaveValue;
          break;
        case BarCodeException.EnumErrorCode.OverConnection:
          result = C1_Silverlight_BarCode.Error_OverConnection;
          break;
        case BarCodeException.EnumErrorCode.ParameterError:
          result = C1_Silverlight_BarCode.Error_ParameterError;
          break;
        case BarCodeException.EnumErrorCode.PDF417Col:
          result = C1_Silverlight_BarCode.Error_PDF417Col;
          break;
        case BarCodeException.EnumErrorCode.PDF417ErrorLevel:
          result = C1_Silverlight_BarCode.Error_PDF417ErrorLevel;
          break;
        case BarCodeException.EnumErrorCode.PDF417Row:
          result = C1_Silverlight_BarCode.Error_PDF417Row;
          break;
        case BarCodeException.EnumErrorCode.QRCodeConnectionNo:
          result = C1_Silverlight_BarCode.Error_QRCodeConnectionNo;
          break;
        case BarCodeException.EnumErrorCode.QRCodeModel1Version:
          result = C1_Silverlight_BarCode.Error_QRCodeModel1Version;
          break;
        case BarCodeException.EnumErrorCode.QRCodeModel2Version:
          result = C1_Silverlight_BarCode.Error_QRCodeModel2Version;
          break;
        case BarCodeException.EnumErrorCode.RSSExpandedStackedCount:
          result = C1_Silverlight_BarCode.Error_RSSExpandedStackedCount;
          break;
        case BarCodeException.EnumErrorCode.TooBigValue:
          result = C1_Silverlight_BarCode.Error_TooBigValue;
          break;
        case BarCodeException.EnumErrorCode.ValueError:
          result = C1_Silverlight_BarCode.Error_ValueError;
          break;
        // Any code not listed above, including members added to the enum later, returns the
        // caller's text unchanged, which may itself be null.
        default:
          result = defaultVaue;
          break;
      }

      return result;
    }
  }
}
