/*
 * Builds a fixed four-page sample document with a watermark, page header and footer, and a
 * bookmark outline for each page. Both constructors call _makeTestDoc, which creates all content
 * once. The watermark text object is kept in a field so that SampleName can change its text later
 * and OnDocumentStarting can re-tilt it once the real page size is known. The tilt set at build
 * time is replaced on every document start.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel.Design
{
    /// <summary>
    /// The C1PrintDocument with a built-in test document sample.
    /// </summary>
    [ToolboxItem(false)]
    public class SampleC1PrintDocument : C1PrintDocument
    {
        /// <summary>
        /// The single watermark text shared by SampleName, _makeTestDoc and OnDocumentStarting; it
        /// is added to the watermark area once, so later edits to it show on every page.
        /// </summary>
        RenderText _sampleNameRt = new RenderText();

        public SampleC1PrintDocument() : base("YOUR-LICENSE-KEY") 
        {
            // An empty name makes _sampleName fall back to the localized default sample text.
            _makeTestDoc(string.Empty);
        }

        public SampleC1PrintDocument(string documentName) : base("YOUR-LICENSE-KEY")
        {
            _makeTestDoc(documentName);
        }

        /// <summary>
        /// Gets or sets the sample name.
        /// </summary>
        /// <value>An arbitrary text string representing a sample name.</value>
        [C1Description(typeof(Strings), "SampleC1PrintDocument.SampleName", "Gets or sets the name of the sample document (shown as watermark text).")]
        [XmlIgnore()]
        [C1Category(typeof(Strings), "Preview")]
        public string SampleName
        {
            get { return _sampleNameRt.Text; }
            set { _sampleNameRt.Text = _sampleName(value); }
        }

        /// <summary>
        /// Maps a null or empty name to the localized default, so the watermark never shows a blank
        /// name through either a constructor or the SampleName setter.
        /// </summary>
        string _sampleName(string name)
        {
            return (string.IsNullOrEmpty(name)) ? Strings.SampleDocument.Sample : name;
        }

        /// <summary>
        /// The angle is worked out from the applied page settings before the base call runs. For
        /// example, a 210 × 297 mm page has a diagonal of about 363.7 mm, so asin(297 / 363.7) ≈
        /// 54.7 degrees; a square page gives 45, which matches the value set at build time.
        /// </summary>
        protected override void OnDocumentStarting()
        {
            //NOTE:
            // The rotation angle that places a watermark diagonally on the page
            // depends on page size. It should have been calculated from the page
            // dimensions using the following formula:
            //
            // angle = atan(PageHeight/PageWidth)
            //
            // Because the page size is not available when the document is built,
            // we calculate the angle here after the page parameters have been applied.
            double width = PageLayout.PageSettings.Width.ConvertUnit(UnitTypeEnum.Millimeter);
            double height = PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.Millimeter);

            //NOTE:
            // It's the sine of angle that we want and it can be derived from page dimensions
            // by the following formula:
            //
            // sin(angle) = PageHeight/PageDiagonal
            //
            // Plus we want the angle expressed in degrees, not radians.
            double angle = Math.Asin(height / Math.Sqrt(height * height + width * width)) * (180 / Math.PI);
            // This overwrites the 45 degrees set in _makeTestDoc each time the document starts.
            _sampleNameRt.Style.TextAngle = (float)angle;
            base.OnDocumentStarting();
        }

        void _makeTestDoc(string docName)
        {
            Style.Font = new Font("Arial", 14f);
            PageLayout.Watermark = new RenderArea();
            PageLayout.Watermark.Style.BackColor = Color.FromArgb(255, 255, 204);
            _sampleNameRt.Height = "100%parent";
            // This is only an initial tilt; OnDocumentStarting replaces it with the angle that
            // fits the page.
            _sampleNameRt.Style.TextAngle = 45;
            // The text goes straight to the render object here, with the same empty-name fallback
            // that the SampleName setter uses.
            _sampleNameRt.Text = _sampleName(docName);
            _sampleNameRt.Style.Font = new Font("Arial", 46, FontStyle.Bold);
            _sampleNameRt.Style.TextAlignHorz = AlignHorzEnum.Center;
            _sampleNameRt.Style.TextAlignVert = AlignVertEnum.Center;
            _sampleNameRt.Style.TextColor = Color.FromArgb(102, 204, 204);
            PageLayout.Watermark.Children.Add(_sampleNameRt);

            var table = new RenderTable();
            // The header sets the height of the whole table, while the footer below sets the
            // height of its first row.
            table.Height = "0.75in";
            table.Style.BackColor = Color.FromArgb(204, 255, 153);
            table.Cells[0, 0].RenderObject = new RenderText(Strings.SampleDocument.PageHeader, AlignHorzEnum.Left);
            table.Cells[0, 1].RenderObject = new RenderText(Strings.SampleDocument.PageOfPages, AlignHorzEnum.Right);
            PageLayout.PageHeader = table;

            table = new RenderTable();
            table.Rows[0].Height = "0.75in";
            table.Style.BackColor = Color.FromArgb(204, 255, 153);
            table.Style.TextAlignVert = AlignVertEnum.Bottom;
            table.Cells[0, 0].RenderObject = new RenderText(Strings.SampleDocument.PageFooter, AlignHorzEnum.Left);
            // The date is captured when the document is built, not when it is rendered.
            table.Cells[0, 1].RenderObject = new RenderText(DateTime.Today.ToLongDateString(), AlignHorzEnum.Right);
            PageLayout.PageFooter = table;

            // Each pass adds one page of text and one top-level outline entry. Each entry holds
            // three nodes with three children each, so there are 13 outline nodes per page, and
            // every one of them targets that page's text.
            for (int p = 0; p < 4; p++)
            {
                var textOnPage = new RenderText();
                textOnPage.Text = string.Format(Strings.SampleDocument.TextOnPageFmt, p + 1);
                var outline = new OutlineNode(string.Format(Strings.SampleDocument.PageOutlineFmt, p + 1), textOnPage, SystemIcons.Information);

                // create nested bookmark tree:
                var node = new OutlineNode(string.Format(Strings.SampleDocument.TopNodeFmt, 1), textOnPage, SystemIcons.Information);
                node.Children.Add(string.Format(Strings.SampleDocument.NestedNodeFmt, 1), textOnPage, SystemIcons.Information);
                node.Children.Add(string.Format(Strings.SampleDocument.NestedNodeFmt, 2), textOnPage, SystemIcons.Information);
                node.Children.Add(string.Format(Strings.SampleDocument.NestedNodeFmt, 3), textOnPage, SystemIcons.Information);
                outline.Children.Add(node);
                node = new OutlineNode(string.Format(Strings.SampleDocument.TopNodeFmt, 2), textOnPage, SystemIcons.Information);
                node.Children.Add(string.Format(Strings.SampleDocument.NestedNodeFmt, 1), textOnPage, SystemIcons.Information);
                node.Children.Add(string.Format(Strings.SampleDocument.NestedNodeFmt, 2), textOnPage, SystemIcons.Information);
                node.Children.Add(string.Format(Strings.SampleDocument.NestedNodeFmt, 3), textOnPage, SystemIcons.Information);
                outline.Children.Add(node);
                node = new OutlineNode(string.Format(Strings.SampleDocument.TopNodeFmt, 3), textOnPage, SystemIcons.Information);
                node.Children.Add(string.Format(Strings.SampleDocument.NestedNodeFmt, 1), textOnPage, SystemIcons.Information);
                node.Children.Add(string.Format(Strings.SampleDocument.NestedNodeFmt, 2), textOnPage, SystemIcons.Information);
                node.Children.Add(string.Format(Strings.SampleDocument.NestedNodeFmt, 3), textOnPage, SystemIcons.Information);
                outline.Children.Add(node);

                Outlines.Add(outline);

                Body.Children.Add(textOnPage);
                // A page break goes before every text except the first, so the first text starts
                // on page one and the other three each open a new page, giving four pages.
                if (p != 0)
                    textOnPage.BreakBefore = BreakEnum.Page;
            }
        }
    }
}
