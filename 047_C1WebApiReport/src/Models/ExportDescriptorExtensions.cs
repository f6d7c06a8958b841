/*
 * Builds, from an export provider, a descriptor that lists the format's name, its file extension
 * and the options a client may pass for it, each with a type, a default text and sometimes a list
 * of allowed values. ToExportDescriptor switches on the provider's default extension and calls one
 * per-format setter, which appends to the descriptor's OptionsDescription list. Shared helpers add
 * the paged flag, the output range and the supported document info fields. Most option names and
 * default texts match the keys and fallbacks that the ExportFilterOptions classes read, so a
 * change on one side usually needs the same change on the other.
 */
using C1.Win.BeldaTor.Export;
using System;
using System.Collections.Generic;

namespace C1.Web.Api.Report.Models
{
    internal static class ExportDescriptorExtensions
    {
        internal static ExportDescriptor ToExportDescriptor(this ExportProvider provider)
        {
            // Name comes from the provider's FormatName and Format from its DefaultExtension. The
            // switch keys on the extension, so a provider whose default extension is "xlsx" gets
            // the xlsx option list.
            ExportDescriptor result = new ExportDescriptor();
            result.Name = provider.FormatName;
            result.Format = provider.DefaultExtension;
            // Matching is exact, case-sensitive string equality. An extension such as "PDF", or
            // one not listed, falls through and no options are appended.
            switch (result.Format)
            {
                case "pdf":
                    SetPdfOptionsDescription(result.OptionsDescription, provider);
                    break;
                case "html":
                    SetHtmlOptionsDescription(result.OptionsDescription, provider);
                    break;
                case "rtf":
                    SetRtfOptionsDescription(result.OptionsDescription, provider);
                    break;
                case "docx":
                    SetDocxOptionsDescription(result.OptionsDescription, provider);
                    break;
                case "xls":
                    SetXlsOptionsDescription(result.OptionsDescription, provider);
                    break;
                case "xlsx":
                    SetXlsxOptionsDescription(result.OptionsDescription, provider);
                    break;
                // The "zip" extension is paired with metafile options, the same pairing that
                // ExportFilterOptions.Create uses for "zip".
                case "zip":
                    SetMetaOptionsDescription(result.OptionsDescription, provider);
                    break;
                // TIFF first adds monochrome and then reuses the image list, so its options end up
                // in the order monochrome, resolution, outputRange.
                case "tiff":
                    SetTiffOptionsDescription(result.OptionsDescription, provider);
                    break;
                // The four raster formats share one option list.
                case "bmp":
                case "png":
                case "jpg":
                case "gif":
                    SetImageOptionsDescription(result.OptionsDescription, provider);
                    break;
            }
            return result;
        }

        /// <summary>
        /// The order of the Add calls sets the order clients see. Output range and document info
        /// fields are appended last, after the security options.
        /// </summary>
        private static void SetPdfOptionsDescription(List<ExportOptionsDescription> opts, ExportProvider provider)
        {
            opts.Add(new ExportOptionsDescription("embedFonts", "bool", "false"));
            opts.Add(new ExportOptionsDescription("pdfACompatible", "bool", "true"));
            opts.Add(new ExportOptionsDescription("useCompression", "bool", "true"));
            opts.Add(new ExportOptionsDescription("useOutlines", "bool", "true"));
            opts.Add(new ExportOptionsDescription("allowCopyContent", "bool", "true"));
            opts.Add(new ExportOptionsDescription("allowEditAnnotations", "bool", "true"));
            opts.Add(new ExportOptionsDescription("allowEditContent", "bool", "true"));
            opts.Add(new ExportOptionsDescription("allowPrint", "bool", "true"));
            // The passwords use the two-argument constructor, so no default text is given for them
            // here.
            opts.Add(new ExportOptionsDescription("ownerPassword", "string"));
            opts.Add(new ExportOptionsDescription("userPassword", "string"));
            // The allowed encryption names match PdfEncryptionType members, because
            // PdfExportFilterOptions parses this option as that enum and falls back to Standard40
            // when the text does not parse.
            opts.Add(new ExportOptionsDescription("encryptionType", "string", "Standard40", new List<string>
            {
                "NotPermit",
                "Standard40",
                "Standard128",
                "Aes128"
            }));
            AddOutputRangeDescription(opts);
            AddDocumentInfoDescription(opts, provider);
        }
        private static void SetHtmlOptionsDescription(List<ExportOptionsDescription> opts, ExportProvider provider)
        {
            AddPagedDescription(opts);
            AddOutputRangeDescription(opts);
        }
        private static void SetRtfOptionsDescription(List<ExportOptionsDescription> opts, ExportProvider provider)
        {
            AddPagedDescription(opts);
            AddOutputRangeDescription(opts);
            // RTF advertises openXml with a default of false. DOCX below advertises true, which
            // matches the fallback each filter class uses.
            opts.Add(new ExportOptionsDescription("openXml", "bool", "false"));
            opts.Add(new ExportOptionsDescription("shapesWord2007Compatible", "bool", "true"));
        }
        private static void SetDocxOptionsDescription(List<ExportOptionsDescription> opts, ExportProvider provider)
        {
            AddPagedDescription(opts);
            AddOutputRangeDescription(opts);
            opts.Add(new ExportOptionsDescription("openXml", "bool", "true"));
            AddDocumentInfoDescription(opts, provider);
        }
        private static void SetXlsOptionsDescription(List<ExportOptionsDescription> opts, ExportProvider provider)
        {
            // The xls and xlsx lists are identical except for the openXml default.
            opts.Add(new ExportOptionsDescription("tolerance", "int", "0"));
            opts.Add(new ExportOptionsDescription("pictureLayer", "bool", "false"));
            opts.Add(new ExportOptionsDescription("openXml", "bool", "false"));
            opts.Add(new ExportOptionsDescription("sheetName", "string", "Sheet1"));
            AddDocumentInfoDescription(opts, provider);
        }
        private static void SetXlsxOptionsDescription(List<ExportOptionsDescription> opts, ExportProvider provider)
        {
            opts.Add(new ExportOptionsDescription("tolerance", "int", "0"));
            opts.Add(new ExportOptionsDescription("pictureLayer", "bool", "false"));
            opts.Add(new ExportOptionsDescription("openXml", "bool", "true"));
            opts.Add(new ExportOptionsDescription("sheetName", "string", "Sheet1"));
            AddDocumentInfoDescription(opts, provider);
        }
        private static void SetMetaOptionsDescription(List<ExportOptionsDescription> opts, ExportProvider provider)
        {
            opts.Add(new ExportOptionsDescription("metafileType", "string", "EmfPlusDual", new List<string>
            {
                "EmfOnly",
                "EmfPlusOnly",
                "EmfPlusDual"
            }));
            AddOutputRangeDescription(opts);
        }
        private static void SetTiffOptionsDescription(List<ExportOptionsDescription> opts, ExportProvider provider)
        {
            opts.Add(new ExportOptionsDescription("monochrome", "bool", "true"));
            SetImageOptionsDescription(opts, provider);
        }
        private static void SetImageOptionsDescription(List<ExportOptionsDescription> opts, ExportProvider provider)
        {
            opts.Add(new ExportOptionsDescription("resolution", "float", "300"));
            AddOutputRangeDescription(opts);
        }

        /// <summary>
        /// Written as extension methods on the list, but callers here invoke them in static form;
        /// either form works.
        /// </summary>
        private static void AddPagedDescription(this List<ExportOptionsDescription> descriptions)
        {
            descriptions.Add(new ExportOptionsDescription("paged", "bool", "true"));
        }

        private static void AddOutputRangeDescription(this List<ExportOptionsDescription> descriptions)
        {
            // The brace entries are patterns shown to clients for a single page, a page span and a
            // comma-separated list, not literal values. Clients send text such as "2-5", which
            // GetOutputRange hands to OutputRange.TryParse.
            descriptions.Add(new ExportOptionsDescription("outputRange", "string", "All", new List<string>
            {
                "All",
                "AllInverted",
                "{number}",
                "{number}-{number}",
                "{number},{number}..."
            }));
        }

        private static void AddDocumentInfoDescription(this List<ExportOptionsDescription> descriptions, ExportProvider provider)
        {
            // Walks every value of the DocumentInfoFields enum and keeps those set in the
            // provider's supported mask. HasFlag is true for a zero-valued member, so such a
            // member, if the enum has one, is always listed.
            foreach (C1.Win.BeldaTor.DocumentInfoFields field in Enum.GetValues(typeof(C1.Win.BeldaTor.DocumentInfoFields)))
            {
                if (provider.SupportedDocumentInfoFields.HasFlag(field))
                {
                    var name = Enum.GetName(typeof(C1.Win.BeldaTor.DocumentInfoFields), field);
                    // Turns the enum name into the option key, for example "CreationTime" into
                    // "creationTime", which is the spelling GetDocumentInfo looks up.
                    var camelName = name.ToCamelCase();
                    // Only the name is passed, so the type and default text come from the
                    // one-argument constructor.
                    descriptions.Add(new ExportOptionsDescription(camelName));
                }
            }
        }
        /// <summary>
        /// Lowers only the first character, using the current culture: "Title" becomes "title",
        /// while "PDFTitle" would become "pDFTitle". A null or empty string is returned unchanged.
        /// </summary>
        private static string ToCamelCase(this string str)
        {
            if (!string.IsNullOrEmpty(str))
                return str.Substring(0, 1).ToLower() + str.Substring(1);
            return str;
        }
    }
}
