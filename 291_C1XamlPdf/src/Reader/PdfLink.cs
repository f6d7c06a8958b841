/*
 * Reads a link annotation on top of the fields the base class reads: its action or destination,
 * its highlighting mode and its quadrilaterals.
 */
using System;
using System.Text;

namespace C1.Xaml.Pdf.Reader
{
    internal class PdfLink : PdfAnnotationBase
    {
        public PdfLink(PdfObject pdfObject)
            : base(pdfObject)
        {
            // An /A action dictionary takes precedence; /Dest is parsed only when /A is absent.
            // This constructor therefore sets at most one of Action and Dest.
            var action = this.PdfObject.GetDictionary("/A");
            if (action != null)
            {
                _action = PdfActionBase.Parse(this.Parser, action);
            }
            else
            {
                _dest = PdfDest.Parse(this.Parser, this.PdfObject.GetValue("/Dest"));
            }

            // A missing or unrecognised /H value maps to None.
            string hl = this.PdfObject.GetString("/H");
            switch (hl)
            {
                case "/I":
                    _highlightingMode = PdfLinkHighlightingMode.Invert;
                    break;
                case "/O":
                    _highlightingMode = PdfLinkHighlightingMode.Outline;
                    break;
                case "/P":
                    _highlightingMode = PdfLinkHighlightingMode.Push;
                    break;
                default:
                    _highlightingMode = PdfLinkHighlightingMode.None;
                    break;
            }

            // Each array entry is converted to a double, and entries that TryParseDouble rejects
            // stay 0. A missing or empty array leaves QuadPoints null.
            var arr = this.PdfObject.GetList("/QuadPoints");
            if (arr != null && arr.Count > 0)
            {
                _quadPoints = new double[arr.Count];
                for (int i = 0; i < arr.Count; i++)
                {
                    double value;
                    if (C1.Xaml.PdfViewer.Util.TryParseDouble(arr[i], out value))
                    {
                        _quadPoints[i] = value;
                    }
                }
            }
        }

        private PdfActionBase _action;

        /// <summary>
        /// A action to be performed when the link is activated
        /// </summary>
        public PdfActionBase Action
        {
            get { return _action; }
            set { _action = value; }
        }

        private PdfDest _dest;

        public PdfDest Dest
        {
            get { return _dest; }
            set { _dest = value; }
        }

        private PdfLinkHighlightingMode _highlightingMode;

        public PdfLinkHighlightingMode HighlightingMode
        {
            get { return _highlightingMode; }
            set { _highlightingMode = value; }
        }

        private double[] _quadPoints;
        /// <summary>
        /// An array of 8 x n numbers specifying the coordinates of n quadrilaterals in default user space.
        /// </summary>
        public double[] QuadPoints
        {
            get { return _quadPoints; }
            set { _quadPoints = value; }
        }
    }
}
