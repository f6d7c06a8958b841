// The export options dialogs, in no part: written from the exporters that fill and read them
// (CopyPropertiesToOptionsForm / CopyPropertiesFromOptionsForm of 155's TalleRen text, RTF and TIFF exporters and
// C1dExporterBase, 519's XlsExporter and RtfExporter, 015's HtmlExporter) and from the providers that name them
// (DefaultOptionsFormClass), and, for the base's buttons and the preview check box, from 155's
// ReportHtmlOptionsForm, which places them. ExportOptionsFormBase's other half is src/FenleVel/Export.cs. 155's
// PdfOptionsForm is not here: it edits the PDF writer's PdfViewerPreferences, which no part declares.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel.Export.Xls;
using C1.FenleVel.Localization;
using C1.TalleRen;

namespace C1.FenleVel.Export
{
    /// <summary>The dialog every options form is: OK and Cancel at the bottom right, the preview check box and
    /// the (hidden) document info and output range buttons at the bottom left, the format's options stacked
    /// above them.</summary>
    public partial class ExportOptionsFormBase
    {
        private const int c_margin = 12;
        private const int c_rowHeight = 24;
        private const int c_buttonsHeight = 64;

        protected Button m_btnOk;
        protected Button m_btnCancel;
        protected Button m_btnDocumentInfo;
        protected Button m_btnOutputRange;
        protected CheckBox m_chkPreview;
        private int _nextTop = c_margin;

        public ExportOptionsFormBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(292, c_margin + c_buttonsHeight);

            m_btnOk = new Button { Name = "m_btnOk", Text = "OK", DialogResult = DialogResult.OK };
            m_btnCancel = new Button { Name = "m_btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            m_btnDocumentInfo = new Button { Name = "m_btnDocumentInfo", Text = "Document info...", Visible = false, AutoSize = true };
            m_btnOutputRange = new Button { Name = "m_btnOutputRange", Text = "Output range...", Visible = false, AutoSize = true };
            m_chkPreview = new CheckBox { Name = "m_chkPreview", Text = "Open the document after export", AutoSize = true };
            int bottom = ClientSize.Height;
            m_btnOk.Location = new Point(ClientSize.Width - 168, bottom - 35);
            m_btnCancel.Location = new Point(ClientSize.Width - 87, bottom - 35);
            m_btnDocumentInfo.Location = new Point(c_margin, bottom - 35);
            m_btnOutputRange.Location = new Point(c_margin, bottom - 35);
            m_chkPreview.Location = new Point(c_margin, bottom - 58);
            m_btnOk.Anchor = m_btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_btnDocumentInfo.Anchor = m_btnOutputRange.Anchor = m_chkPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Controls.AddRange(new Control[] { m_btnOk, m_btnCancel, m_btnDocumentInfo, m_btnOutputRange, m_chkPreview });
            AcceptButton = m_btnOk;
            CancelButton = m_btnCancel;
        }

        /// <summary>Titles an untitled form "Save as (the provider's format)".</summary>
        protected override void OnLoad(EventArgs e)
        {
            if (string.IsNullOrEmpty(Text) && ExportProvider != null)
                Text = string.Format(Strings.Export.SaveAsFmt, ExportProvider.FormatName);
            base.OnLoad(e);
        }

        /// <summary>Puts <paramref name="control"/> on the next row of options (the form grows by the row; the
        /// anchored buttons move with its bottom).</summary>
        protected T AddOptionRow<T>(T control) where T : Control
        {
            control.Location = new Point(c_margin, _nextTop);
            if (!control.AutoSize)
                control.Width = ClientSize.Width - 2 * c_margin;
            control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            Controls.Add(control);
            _nextTop += c_rowHeight;
            ClientSize = new Size(ClientSize.Width, _nextTop + c_buttonsHeight);
            return control;
        }

        /// <summary>A check box row.</summary>
        protected CheckBox AddCheckBox(string text)
        {
            return AddOptionRow(new CheckBox { Text = text, AutoSize = true });
        }

        /// <summary>A row with a caption and <paramref name="editor"/> beside it.</summary>
        protected T AddLabeled<T>(string caption, T editor) where T : Control
        {
            Label label = AddOptionRow(new Label { Text = caption, AutoSize = true });
            label.Top += 3;
            editor.Location = new Point(c_margin + 130, label.Top - 3);
            editor.Width = ClientSize.Width - editor.Left - c_margin;
            editor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(editor);
            return editor;
        }

        /// <summary>A drop-down of an enumeration's values.</summary>
        protected ComboBox AddEnumChoice(string caption, Type enumType)
        {
            ComboBox combo = AddLabeled(caption, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            foreach (object value in Enum.GetValues(enumType))
                combo.Items.Add(value);
            if (combo.Items.Count > 0)
                combo.SelectedIndex = 0;
            return combo;
        }
    }

    /// <summary>A report's text export: page by page or all on one page, and the classic text filter.</summary>
    public class ReportTextOptionsForm : ExportOptionsFormBase
    {
        private readonly RadioButton _paged;
        private readonly RadioButton _singlePage;
        private readonly CheckBox _classic;

        public ReportTextOptionsForm()
        {
            _paged = AddOptionRow(new RadioButton { Text = "Text, page by page", AutoSize = true, Checked = true });
            _singlePage = AddOptionRow(new RadioButton { Text = "Text on a single page", AutoSize = true });
            _classic = AddCheckBox("Use the classic text filter");
        }

        /// <summary>Text or TextSinglePage (any other format shows as Text).</summary>
        public FileFormatEnum FileFormat
        {
            get { return _singlePage.Checked ? FileFormatEnum.TextSinglePage : FileFormatEnum.Text; }
            set
            {
                _singlePage.Checked = value == FileFormatEnum.TextSinglePage;
                _paged.Checked = !_singlePage.Checked;
            }
        }

        public bool UseTextFilterClassic
        {
            get { return _classic.Checked; }
            set { _classic.Checked = value; }
        }
    }

    /// <summary>A report's RTF export: flowing text or fields at their places (labels).</summary>
    public class ReportRtfOptionsForm : ExportOptionsFormBase
    {
        private readonly RadioButton _flow;
        private readonly RadioButton _labels;

        public ReportRtfOptionsForm()
        {
            _flow = AddOptionRow(new RadioButton { Text = "RTF", AutoSize = true, Checked = true });
            _labels = AddOptionRow(new RadioButton { Text = "RTF with fields at fixed positions (labels)", AutoSize = true });
        }

        /// <summary>RTF or RTFLabels (any other format shows as RTF).</summary>
        public FileFormatEnum FileFormat
        {
            get { return _labels.Checked ? FileFormatEnum.RTFLabels : FileFormatEnum.RTF; }
            set
            {
                _labels.Checked = value == FileFormatEnum.RTFLabels;
                _flow.Checked = !_labels.Checked;
            }
        }
    }

    /// <summary>A report's TIFF export: colour or black and white.</summary>
    public class ReportTIFFOptionsForm : ExportOptionsFormBase
    {
        private readonly CheckBox _monochrome;

        public ReportTIFFOptionsForm()
        {
            _monochrome = AddCheckBox("Monochrome (black and white)");
        }

        public bool Monochrome
        {
            get { return _monochrome.Checked; }
            set { _monochrome.Checked = value; }
        }
    }

    /// <summary>The engine's own formats (C1D, C1DB, C1DX): whether TrueType fonts go into the file; the
    /// exporter disables the choice where the format decides it.</summary>
    public class C1dOptionsForm : ExportOptionsFormBase
    {
        private readonly CheckBox _embedFonts;

        public C1dOptionsForm()
        {
            _embedFonts = AddCheckBox("Embed TrueType fonts");
        }

        public bool EmbedTrueTypeFonts
        {
            get { return _embedFonts.Checked; }
            set { _embedFonts.Checked = value; }
        }

        public bool EmbedTrueTypeFontsEnabled
        {
            get { return _embedFonts.Enabled; }
            set { _embedFonts.Enabled = value; }
        }
    }

    /// <summary>The multi-document format (C1MDX): no options of its own beyond the dialog's.</summary>
    public class C1mdxOptionsForm : ExportOptionsFormBase
    {
    }

    /// <summary>Excel (XLS): what the book holds, font scaling, the tolerance that merges near cells, a sheet per
    /// page, data only.</summary>
    public class XlsOptionsForm : ExportOptionsFormBase
    {
        private readonly ComboBox _bookContent;
        private readonly NumericUpDown _fontScaling;
        private readonly NumericUpDown _tolerance;
        private readonly CheckBox _pagePerSheet;
        private readonly CheckBox _dataOnly;

        public XlsOptionsForm()
        {
            _bookContent = AddEnumChoice("Book content:", typeof(XlsBookContentEnum));
            _fontScaling = AddLabeled("Font scaling:", new NumericUpDown { Minimum = 0.1m, Maximum = 10m, DecimalPlaces = 2, Increment = 0.05m, Value = 1m });
            _tolerance = AddLabeled("Tolerance:", new NumericUpDown { Minimum = 0, Maximum = 10000, Value = 0 });
            _pagePerSheet = AddCheckBox("Each page on its own sheet");
            _dataOnly = AddCheckBox("Data only (no formatting)");
        }

        public XlsBookContentEnum BookContent
        {
            get { return _bookContent.SelectedItem is XlsBookContentEnum ? (XlsBookContentEnum)_bookContent.SelectedItem : default(XlsBookContentEnum); }
            set { _bookContent.SelectedItem = value; }
        }

        /// <summary>The scale of the fonts (1 keeps their size); clamped to the editor's range.</summary>
        public float FontScaling
        {
            get { return (float)_fontScaling.Value; }
            set { _fontScaling.Value = Clamp((decimal)value, _fontScaling); }
        }

        public int Tolerance
        {
            get { return (int)_tolerance.Value; }
            set { _tolerance.Value = Clamp(value, _tolerance); }
        }

        public bool PagePerSheet
        {
            get { return _pagePerSheet.Checked; }
            set { _pagePerSheet.Checked = value; }
        }

        public bool DataOnly
        {
            get { return _dataOnly.Checked; }
            set { _dataOnly.Checked = value; }
        }

        internal static decimal Clamp(decimal value, NumericUpDown editor)
        {
            return Math.Max(editor.Minimum, Math.Min(editor.Maximum, value));
        }
    }

    /// <summary>Excel Open XML (XLSX): the XLS options.</summary>
    public class XlsxOptionsForm : XlsOptionsForm
    {
    }

    /// <summary>HTML: where the images go, the scale (in percent), a file per page, page separators, the outline,
    /// the page links and where they are placed.</summary>
    public class HtmlOptionsForm : ExportOptionsFormBase
    {
        private readonly TextBox _imageFolder;
        private readonly NumericUpDown _scaling;
        private readonly CheckBox _pagePerFile;
        private readonly CheckBox _pageSeparators;
        private readonly CheckBox _outline;
        private readonly CheckBox _pageLinks;
        private readonly ComboBox _linksLocation;

        public HtmlOptionsForm()
        {
            _imageFolder = AddLabeled("Image folder:", new TextBox());
            _scaling = AddLabeled("Scaling (%):", new NumericUpDown { Minimum = 10, Maximum = 1000, Value = 100 });
            _pagePerFile = AddCheckBox("Each page in its own file");
            _pageSeparators = AddCheckBox("Separate the pages");
            _outline = AddCheckBox("Outline");
            _pageLinks = AddCheckBox("Links to the pages");
            _linksLocation = AddEnumChoice("Links placed:", typeof(HtmlExporter.LinksLocationsEnum));
        }

        public string ImageFolder
        {
            get { return _imageFolder.Text; }
            set { _imageFolder.Text = value ?? string.Empty; }
        }

        /// <summary>The scale in percent (the exporter's Scaling times 100); clamped to the editor's range.</summary>
        public float Scaling
        {
            get { return (float)_scaling.Value; }
            set { _scaling.Value = XlsOptionsForm.Clamp((decimal)value, _scaling); }
        }

        public bool PagePerFile
        {
            get { return _pagePerFile.Checked; }
            set { _pagePerFile.Checked = value; }
        }

        public bool GeneratePageSeparators
        {
            get { return _pageSeparators.Checked; }
            set { _pageSeparators.Checked = value; }
        }

        public bool GenerateOutline
        {
            get { return _outline.Checked; }
            set { _outline.Checked = value; }
        }

        public bool GeneratePageLinks
        {
            get { return _pageLinks.Checked; }
            set { _pageLinks.Checked = value; }
        }

        public HtmlExporter.LinksLocationsEnum LinksLocation
        {
            get { return _linksLocation.SelectedItem is HtmlExporter.LinksLocationsEnum ? (HtmlExporter.LinksLocationsEnum)_linksLocation.SelectedItem : HtmlExporter.LinksLocationsEnum.None; }
            set { _linksLocation.SelectedItem = value; }
        }
    }

    /// <summary>RTF and DOCX: shapes on a drawing canvas, and shapes Word 2007 reads.</summary>
    public class RtfOptionsForm : ExportOptionsFormBase
    {
        private readonly CheckBox _drawingCanvas;
        private readonly CheckBox _word2007;

        public RtfOptionsForm()
        {
            _drawingCanvas = AddCheckBox("Put shapes on a drawing canvas");
            _word2007 = AddCheckBox("Shapes compatible with Word 2007");
        }

        public bool UseDrawingCanvas
        {
            get { return _drawingCanvas.Checked; }
            set { _drawingCanvas.Checked = value; }
        }

        public bool ShapesWord2007Compatible
        {
            get { return _word2007.Checked; }
            set { _word2007.Checked = value; }
        }
    }
}
