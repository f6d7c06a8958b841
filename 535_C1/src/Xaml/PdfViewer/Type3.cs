/*
 * A PdfFont whose FontSourceParser getter always throws NotSupportedException, so any code reading
 * it fails.
 */
using System;
using C1.Font;

namespace C1.Xaml.PdfViewer
{
    internal class Type3 : PdfFont
    {
        public Type3(PdfObject fontObject, PdfParser parser) : base(fontObject, parser)
        {

        }

        protected override FontSourceParser FontSourceParser
        {
            get
            {
                throw new NotSupportedException();
            }
        }
    }
}
