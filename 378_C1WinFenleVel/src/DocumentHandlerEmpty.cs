/*
 * Stands in for "no document". Every query returns null, false, zero or an empty size, and margin,
 * reflow and refresh requests change nothing. One shared instance is exposed through the static
 * Empty field and is built with no pane. Looking up the visited-document storage type or saving
 * throws NotImplementedException, so this handler cannot be persisted.
 */
namespace C1.Win.FenleVel
{
    using System;
    using System.Drawing;
    using System.Drawing.Printing;

    class DocumentHandlerEmpty : DocumentHandlerBase
    {
        public DocumentHandlerEmpty()
            : base(null)
        { }

        public override object Document
        {
            get
            {
                return null;
            }
        }

        public override System.Drawing.Printing.PageSettings PageSettings
        {
            get
            {
                return null;
            }
            // Assigned values are dropped, so PageSettings still reads null afterwards.
            // CanSetPageSettings reports false to match.
            set
            {
            }
        }

        public override bool CanSetPageSettings
        {
            get
            {
                return false;
            }
        }

        public override void RefreshPreview()
        {
            // nothing
        }

        public override bool Reflowable
        {
            get
            {
                return false;
            }
        }

        public override void Reflow()
        {
            // nothing
        }

        /// <summary>
        /// Always returns false, meaning no margin was changed.
        /// </summary>
        public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            return false;
        }

        public override Size GetPageMatrixSize()
        {
            return Size.Empty;
        }

        /// <summary>
        /// All outputs are zeroed for any pageIdx, whether or not it is in range.
        /// </summary>
        public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
        {
            pageSize = SizeF.Empty;
            contentRectangle = RectangleF.Empty;
            headerHeight = footerHeight = 0;
        }

        public override bool TestPageAtMatrixPos(FenleVelPane pane, Point page, Size matrix)
        {
            return false;
        }

        public static readonly DocumentHandlerEmpty Empty = new DocumentHandlerEmpty();

        /// <summary>
        /// Throws rather than naming a storage type, so visited-document storage cannot be built
        /// for this handler.
        /// </summary>
        protected override Type GetVisitedDocumentStorageType()
        {
            throw new NotImplementedException();
        }

        protected override void SaveDocumentToStream(System.IO.Stream stream)
        {
            throw new NotImplementedException();
        }
    }
}
