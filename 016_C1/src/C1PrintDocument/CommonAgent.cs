/*
 * Serves as a factory that hands out the print-document objects behind their interfaces: each
 * member either constructs a new concrete object (document, engine, drawel, print helper,
 * image-alignment or line definition) or forwards to a static helper for export providers, default
 * paper sizes and string formats. The class keeps no fields, so calls need no set order. The
 * ICommonAgent members are implemented explicitly, so they can be reached only through an
 * ICommonAgent reference, while NewImageAlignDef and NewLineDef are ordinary public methods on the
 * class.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.DocEngine.Formats;
using C1.C1PrintDocument.Export;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument
{
    /// <summary>
    /// Summary description for CommonAgent.
    /// </summary>
    public class CommonAgent : ICommonAgent
    {
        public CommonAgent()
        {
        }

        #region ICommonAgent メンバ

        IC1DocEngine ICommonAgent.NewC1DocEngine()
        {
            return new C1DocEngine();
        }

        IC1PrintDocument ICommonAgent.NewC1PrintDocument()
        {
            return new C1PrintDocument();
        }

		/// <summary>
		/// EditorBrowsable Never hides this overload from editor completion lists, but code can
		/// still call it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		IC1PrintDocument ICommonAgent.NewC1PrintDocument(string ispName)
		{
			return new C1PrintDocument(ispName);
		}

        /// <summary>
        /// Picks the concrete class by exact equality with one of nine interface types, so a
        /// derived or unlisted type falls through to the ArgumentException. Both
        /// IDrawelGraphPathSet and IDrawelImage yield a new DrawelImage.
        /// </summary>
        IDrawel ICommonAgent.NewDrawel(Type type)
        {
            if (type == typeof(IDrawelArea))
            {
                return new DrawelArea();
            }
            else if (type == typeof(IDrawelGraphPathSet))
            {
                return new DrawelImage();
            }
            else if (type == typeof(IDrawelImage))
            {
                return new DrawelImage();
            }
            else if (type == typeof(IDrawelMarkup))
            {
                return new DrawelMarkup();
            }
            else if (type == typeof(IDrawelNewPage))
            {
                return new DrawelNewPage();
            }
            else if (type == typeof(IDrawelOwnerDraw))
            {
                return new DrawelOwnerDraw();
            }
            else if (type == typeof(IDrawelPolygon))
            {
                return new DrawelPolygon();
            }
            else if (type == typeof(IDrawelRoot))
            {
                return new DrawelRoot();
            }
            else if (type == typeof(IDrawelText))
            {
                return new DrawelText();
            }
            else
            {
                throw new ArgumentException("Don't know how to create " + type.ToString());
            }
        }

        IExportProviders ICommonAgent.AvailableExportProviders
        {
            get
            {
                return ExportProviders.AvailableProviders;
            }
        }

        /// <summary>
        /// The argument must really be a C1PrintDocument, because any other IC1PrintDocument
        /// implementation makes the cast throw InvalidCastException.
        /// </summary>
        IPrintHelper ICommonAgent.NewPrintHelper(IC1PrintDocument c1PD)
        {
            return new PrintHelper((C1PrintDocument)c1PD);
        }

        /// <summary>
        /// As above, the cast requires a C1DocEngine instance and throws InvalidCastException for
        /// any other IC1DocEngine.
        /// </summary>
        IPrintHelper ICommonAgent.NewPrintHelper(IC1DocEngine c1DE)
        {
            return new PrintHelper((C1DocEngine)c1DE);
        }

        /// <summary>
        /// Builds a helper with no document behind it. Page images, the highest page number and the
        /// document name all come from the caller's three delegates.
        /// </summary>
        IPrintHelper ICommonAgent.NewPrintHelper(PrintHelperBase.GetPageImage getPageImage, PrintHelperBase.GetMaxPageNo getMaxPageNo, PrintHelperBase.GetDocumentName getDocumentName)
        {
            return new PrintHelper(getPageImage, getMaxPageNo, getDocumentName);
        }

        //... utilities ...
        PaperSize ICommonAgent.GetCurrentLocaleDefaultPaperSize()
        {
            return DefaultPaperSize.GetCurrentLocaleDefaultPaperSize();
        }

        PaperSize ICommonAgent.GetDefaultPaperSize()
        {
            return DefaultPaperSize.GetDefaultPaperSize();
        }

        StringFormat ICommonAgent.GetStringFormat(bool forDrawString, Names.HorzTextAlignment horzTextAlignment, Names.VertTextAlignment vertTextAlignment)
        {
            return StringFormatProvider.GetStringFormat(forDrawString, horzTextAlignment, vertTextAlignment);
        }

        #endregion

        /// <summary>
        /// Not part of ICommonAgent, so it is reachable only through a CommonAgent reference. The
        /// seven flags pass straight through to ImageAlignDef in the same order.
        /// </summary>
        public IImageAlignDef NewImageAlignDef(ImageAlignHorzEnum alignHor, ImageAlignVertEnum alignVert, bool stretchHor, bool stretchVert, bool keepAspectRatio, bool tileHor, bool tileVert)
        {
            return new ImageAlignDef(alignHor, alignVert, stretchHor, stretchVert, keepAspectRatio, tileHor, tileVert);
        }

        // for Polygon
        public ILineDef NewLineDef(Color color, double widthPt)
        {
            return new LineDef(color, widthPt);
        }
    }
}
