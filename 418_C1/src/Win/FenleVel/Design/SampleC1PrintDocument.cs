/*
 * Builds a placeholder document with a pale watermark that shows the sample name diagonally, a
 * coloured header and footer table, and four pages of text, each with its own outline tree. The
 * watermark text object is held in a field and is also a child of the watermark, so SampleName
 * reads and writes the text that is drawn. Before generation starts, the text's angle is
 * recomputed from the current page size so the name follows the page diagonal.
 */
namespace C1.Win.FenleVel.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml.Serialization;
    using C1.FenleVel;
    using C1.FenleVel.Localization;

    /// <summary>
    /// C1PrintDocument znak which is used in C1DocSource when no C1PrintDocument specified.
    /// </summary>
    [ToolboxItem(false)]
    public class SampleC1PrintDocument : C1PrintDocument
    {
        /// <summary>
        /// The same instance is added to the watermark's children, so changes made through this
        /// field appear on every page.
        /// </summary>
        RenderText _sampleNameRt = new RenderText();
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PrintDocument"/> class.
        /// </summary>
        public SampleC1PrintDocument()
            : base("CgGnAaIBJADOAcoAPABUAGsB")
        {
            _makeTestDoc(string.Empty);
        }

        public SampleC1PrintDocument(string documentName)
            : base("CgGnAaIBJADOAcoAPABUAGsB")
        {
            _makeTestDoc(documentName);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sets the name of the document when there is no C1PrintDocument specified in the C1DocSource
        /// (name is show as the watermark on the empty document page).
        /// </summary>
        /// <value>Default value is "Sample".</value>
        [
        XmlIgnore,
        C1Category(typeof(DesignStrings), "Preview"),
        C1Description(typeof(DesignStrings), "SampleC1PrintDocument.SampleName", "Gets or sets the name of the sample document (shown as watermark text)."),
        ]
        public string SampleName
        {
            get 
            { 
                return _sampleNameRt.Text;
            }
            set 
            { 
                _sampleNameRt.Text = _sampleName(value);
            }
        }
        private string _sampleName(string name)
        {
            // Null or empty falls back to the localized default sample name.
            return string.IsNullOrEmpty(name) ? DesignStrings.SampleDocument.Sample : name;
        }
        #endregion

        protected override void ExecuteDocumentStartingScript()
        {
            double w, h, a;
            w = this.PageLayout.PageSettings.Width.ConvertUnit(UnitTypeEnum.Document);
            h = this.PageLayout.PageSettings.Height.ConvertUnit(UnitTypeEnum.Document);
            // Angle of the page diagonal above the horizontal, in degrees; the units cancel out.
            // For example, w=8.5 and h=11 give asin(11/13.90)≈52.3°, the same as atan(h/w).
            a = Math.Asin(h / Math.Sqrt(h * h + w * w)) / Math.PI * 180;
            _sampleNameRt.Style.TextAngle = (float)a;
            // The angle is set before the base script runs, so generation uses the current page
            // size instead of the 45° set in the constructor.
            base.ExecuteDocumentStartingScript();
        }
        private void _makeTestDoc(string docName)
        {
            this.Style.Font = new Font("Arial", 14);
            this.PageLayout.Watermark = new RenderArea();
            this.PageLayout.Watermark.Style.BackColor = Color.FromArgb(255, 255, 204);
            // Full parent height, so vertical centering places the name in the middle of the page.
            _sampleNameRt.Height = "100%parent";
            _sampleNameRt.Style.TextAngle = 45.0f;
            _sampleNameRt.Text = _sampleName(docName);
            _sampleNameRt.Style.Font = new Font("Arial", 46, FontStyle.Bold);
            _sampleNameRt.Style.TextAlignHorz = AlignHorzEnum.Center;
            _sampleNameRt.Style.TextAlignVert = AlignVertEnum.Center;
            _sampleNameRt.Style.TextColor = Color.FromArgb(102, 204, 204);
            this.PageLayout.Watermark.Children.Add(_sampleNameRt);


            // Header table: left cell holds the header text, right cell the page-of-pages text.
            RenderTable rtable = new RenderTable();
            rtable.Height = "0.75in";
            rtable.Style.BackColor = Color.FromArgb(204, 255, 153);
            rtable.Cells[0, 0].RenderObject = new RenderText(DesignStrings.SampleDocument.PageHeader, AlignHorzEnum.Left);
            rtable.Cells[0, 1].RenderObject = new RenderText(DesignStrings.SampleDocument.PageOfPages, AlignHorzEnum.Right);
            this.PageLayout.PageHeader = rtable;
            rtable = new RenderTable();
            rtable.Rows[0].Height = "0.75in";
            rtable.Style.BackColor = Color.FromArgb(204, 255, 153);
            rtable.Style.TextAlignVert = AlignVertEnum.Bottom;
            rtable.Cells[0, 0].RenderObject = new RenderText(DesignStrings.SampleDocument.PageFooter, AlignHorzEnum.Left);
            // The date is captured when the document is constructed, not when it is generated.
            rtable.Cells[0, 1].RenderObject = new RenderText(DateTime.Today.ToLongDateString(), AlignHorzEnum.Right);
            this.PageLayout.PageFooter = rtable;
            // Each pass makes one body text and one outline root pointing to it, with three top
            // nodes of three nested nodes each; every node targets the same text, for example root
            // 1 on pass i=0.
            for (int i = 0; i < 4; i++)
            {
                RenderText ro = new RenderText();
                ro.Text = string.Format(DesignStrings.SampleDocument.TextOnPageFmt, (i + 1));
                OutlineNode n0 = new OutlineNode(string.Format(DesignStrings.SampleDocument.PageOutlineFmt, (i + 1)), ro, SystemIcons.Information);
                OutlineNode n1 = new OutlineNode(string.Format(DesignStrings.SampleDocument.TopNodeFmt, 1), ro, SystemIcons.Information);
                n1.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 1), ro, SystemIcons.Information);
                n1.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 2), ro, SystemIcons.Information);
                n1.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 3), ro, SystemIcons.Information);
                n0.Children.Add(n1);
                OutlineNode n2 = new OutlineNode(string.Format(DesignStrings.SampleDocument.TopNodeFmt, 2), ro, SystemIcons.Information);
                n2.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 1), ro, SystemIcons.Information);
                n2.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 2), ro, SystemIcons.Information);
                n2.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 3), ro, SystemIcons.Information);
                n0.Children.Add(n2);
                OutlineNode n3 = new OutlineNode(string.Format(DesignStrings.SampleDocument.TopNodeFmt, 3), ro, SystemIcons.Information);
                n3.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 1), ro, SystemIcons.Information);
                n3.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 2), ro, SystemIcons.Information);
                n3.Children.Add(string.Format(DesignStrings.SampleDocument.NestedNodeFmt, 3), ro, SystemIcons.Information);
                n0.Children.Add(n3);
                this.Outlines.Add(n0);
                this.Body.Children.Add(ro);
                // A page break before every text except the first gives four pages.
                if (i != 0)
                    ro.BreakBefore = BreakEnum.Page;
            }
        }
    }
}
