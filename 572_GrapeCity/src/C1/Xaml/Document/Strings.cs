using System.Collections.Generic;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Every property reads the resource value again on each access, and nothing is cached here.
    /// Properties up to the parameter messages read BeldaTor_Strings, and the later ones read
    /// BeldaTor_DevStrings. A new entry has to be added to the resource class that its property
    /// reads.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// These general captions come from the same resource set as the export captions below, not
        /// from the dev set.
        /// </summary>
        public static string Error { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.Error; } }
        public static string Warning { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.Warning; } }
        public static string DefaultPrintJobName { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.DefaultPrintJobName; } }
        public static string Null { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.Null; } }

        // BarCode exception messages
        public static string BarCodeSupplementSpacingOutOfRange { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.BarCodeSupplementSpacingOutOfRange; } }
        /// <summary>
        /// The bar code messages share one resource set. Each one is a separate key, so rewording a
        /// range message does not touch the others.
        /// </summary>
        public static string BarCodeAreaTooSmall { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.BarCodeAreaTooSmall; } }
        public static string BarCodeBarHeightOutOfRange { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.BarCodeBarHeightOutOfRange; } }
        public static string BarCodeNarrowBarWidthOutOfRange { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.BarCodeNarrowBarWidthOutOfRange; } }
        public static string BarCodeNarrowWideRatioOutOfRange { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.BarCodeNarrowWideRatioOutOfRange; } }
        public static string BarCodeErrorInvalidData { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.BarCodeErrorInvalidData; } }

        // PageRange
        public static string PageRangeInvalidRange { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.PageRangeInvalidRange; } }
        /// <summary>
        /// The page range entries are separate keys. PageRangeAllPages sits with the messages in
        /// the same resource set.
        /// </summary>
        public static string PageRangeSyntaxError { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.PageRangeSyntaxError; } }
        public static string PageRangeOutOfRange { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.PageRangeOutOfRange; } }
        public static string PageRangeAllPages { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.PageRangeAllPages; } }

        // PdfOptions
        public static string PdfOptionsErrorOwnerPwdMismatch { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.PdfOptionsErrorOwnerPwdMismatch; } }
        /// <summary>
        /// Owner and user password mismatches are separate keys, so each can be reworded on its
        /// own.
        /// </summary>
        public static string PdfOptionsErrorUserPwdMismatch { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.PdfOptionsErrorUserPwdMismatch; } }
        public static string PdfOptionsRestrictionsWarning { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.PdfOptionsRestrictionsWarning; } }

        // SSRSFilter
        public static string SSRSInvalidParameters { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSInvalidParameters; } }

        // FilterCaptions
        public static string SSRSExportCsv { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportCsv; } }
        /// <summary>
        /// The SSRS-prefixed captions and the plain Export captions are independent keys. One
        /// format can appear in both groups, and editing one entry leaves the other unchanged.
        /// </summary>
        public static string SSRSExportPdf { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportPdf; } }
        public static string SSRSExportExcel { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportExcel; } }
        public static string SSRSExportXlsx { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportXlsx; } }
        public static string SSRSExportWord { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportWord; } }
        public static string SSRSExportDocx { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportDocx; } }
        public static string SSRSExportBmp { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportBmp; } }
        public static string SSRSExportEmf { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportEmf; } }
        public static string SSRSExportGif { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportGif; } }
        public static string SSRSExportJpeg { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportJpeg; } }
        public static string SSRSExportPng { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportPng; } }
        public static string SSRSExportTiff { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportTiff; } }
        public static string SSRSExportMhtml { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SSRSExportMhtml; } }
        /// <summary>
        /// This group has its own key per format. It does not reuse the SSRS captions above.
        /// </summary>
        public static string ExportGif { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportGif; } }
        public static string ExportJpeg { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportJpeg; } }
        public static string ExportPng { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportPng; } }
        public static string ExportBmp { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportBmp; } }
        public static string ExportTiff { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportTiff; } }
        public static string ExportEmf { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportEmf; } }
        public static string ExportPdf { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportPdf; } }
        public static string ExportHtml { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportHtml; } }
        public static string ExportRtf { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportRtf; } }
        public static string ExportDocx { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportDocx; } }
        public static string ExportXls { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportXls; } }
        public static string ExportXlsx { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportXlsx; } }
        public static string ExportCsv { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ExportCsv; } }
        public static string SaveAsFmt { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.SaveAsFmt; } }

        // ReportHelper
        public static string ParameterCanNotBeNull { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ParameterCanNotBeNull; } }
        /// <summary>
        /// Null, empty and invalid parameter values each have their own key.
        /// </summary>
        public static string ParameterCanNotBeEmpty { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ParameterCanNotBeEmpty; } }
        public static string ParameterInvalidValue { get { return C1.Silverlight.Document.Resources.BeldaTor_Strings.ParameterInvalidValue; } }

        public static string HtmlFilterFileNameIsEmpty { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.HtmlFilterFileNameIsEmpty; } }

        // dev strings:
        public static string DocumentSourceBusy { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.DocumentSourceBusy; } }

        // C1Serializer

        /// <summary>
        /// The string doesn't match the expected serializer's syntax.
        /// </summary>
        public static string InvalidString { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.InvalidString; } }

        /// <summary>
        /// An object can be added to the document only once.
        /// </summary>
        public static string ObjectAlreadyAddedToDocument { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.ObjectAlreadyAddedToDocument; } }

        /// <summary>
        /// The name can't be null or an empty string and cannot have an existing name.
        /// </summary>
        public static string NameAlreadyExists { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.NameAlreadyExists; } }

        /// <summary>
        /// This entry has no summary, and its text comes only from the dev resource set.
        /// </summary>
        public static string NameCantBeNullOrEmpty { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.NameCantBeNullOrEmpty; } }

        /// <summary>
        /// The item already has an owner.
        /// </summary>
        public static string ItemAlreadyHasOwner { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.ItemAlreadyHasOwner; } }

        /// <summary>
        /// The alias is already used.
        /// </summary>
        public static string AliasAlreadyUsed { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.AliasAlreadyUsed; } }

        /// <summary>
        /// The id is already used.
        /// </summary>
        public static string IdAlreadyUsed { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.IdAlreadyUsed; } }

        /// <summary>
        /// The type is already aliased.
        /// </summary>
        public static string TypeAlreadyAliased { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.TypeAlreadyAliased; } }

        /// <summary>
        /// BarCodeKind.None can only be used with built-in IBarCode implementations.
        /// </summary>
        public static string InvalidBarCodeNone { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.InvalidBarCodeNone; } }
        /// <summary>
        /// Can't resolve the type.
        /// </summary>
        public static string CanNotResolveType { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.CanNotResolveType; } }

        /// <summary>
        /// The full object name can't be null or empty.
        /// </summary>
        public static string TypeNameNotSpecified { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.TypeNameNotSpecified; } }

        /// <summary>
        /// Unable to serialize the object.
        /// </summary>
        public static string CannotSerializeObject { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.CannotSerializeObject; } }

        /// <summary>
        /// This type has no parameterless constructor. Override the 'GetInfoToSerialize' method to provide custom serialization logic.
        /// </summary>
        public static string NoParameterlessConstructor { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.NoParameterlessConstructor; } }

        /// <summary>
        /// The reference has already been explicitly resolved.
        /// </summary>
        public static string ReferenceAlreadyResolved { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.ReferenceAlreadyResolved; } }

        /// <summary>
        /// C1XmlObjectAttribute has the KnownTypes with IC1Serializable which is not supported.
        /// </summary>
        public static string IC1SerializableNotSupported { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.IC1SerializableNotSupported; } }

        /// <summary>
        /// The type is not expected to be an enumeration.
        /// </summary>
        public static string ExpectedEnumerationType { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.ExpectedEnumerationType; } }

        /// <summary>
        /// C1XmlObjectAttribute has the KnownTypes with IList which is not supported.
        /// </summary>
        public static string IListNotSupported { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.IListNotSupported; } }
        /// <summary>
        /// No summary is given here, so the text is whatever the dev resource holds.
        /// </summary>
        public static string ReadObjectError { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.ReadObjectError; } }

        /// <summary>
        /// The type must be resolved by alias.
        /// </summary>
        public static string UnknownType { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.UnknownType; } }

        /// <summary>
        /// The filter supports only IDocumentSource with IsPaginated==True.
        /// </summary>
        public static string PaginatedNotSupported { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.PaginatedNotSupported; } }

        /// <summary>
        /// The filter supports only IDocumentSource with IsPaginated==False.
        /// </summary>
        public static string NonPaginatedNotSupported { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.NonPaginatedNotSupported; } }
        /// <summary>
        /// These three entries also read the dev set and carry no summary.
        /// </summary>
        public static string CanNoCreatePrintJob { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.CanNoCreatePrintJob; } }
        public static string PrintError { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.PrintError; } }
        public static string DocumentLocationNotSpecified { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.DocumentLocationNotSpecified; } }

        /// <summary>
        /// Child record not found. This record may have been deleted.
        /// </summary>
        public static string ChildRecNotFound { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.ChildRecNotFound; } }

        /// <summary>
        /// Invalid paper size:({0},{1}).
        /// </summary>
        public static string InvalidPaperSize { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.InvalidPaperSize; } }

        /// <summary>
        /// Can not export the document with a wide cell within existing tolerance layout mode. Please check the value of 'pagesFitToRows' and 'pagesFitToColumns', and used value for them should match exported data.
        /// </summary>
        public static string XlsFilterInvalidToleranceValue { get { return C1.Silverlight.Document.Resources.BeldaTor_DevStrings.XlsFilterInvalidToleranceValue; } }
    }
}
