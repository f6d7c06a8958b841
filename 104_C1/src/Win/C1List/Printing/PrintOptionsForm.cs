using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
	/// <summary>
	/// The print options dialog of the list: page header and footer, what repeats on each page, how columns
	/// break, stretch and wrap, how tall rows get. PrintInfo creates it by class name (PrintOptionsFormClassName:
	/// a custom dialog derives from this one), fills its controls from its settings, shows it and reads them
	/// back on OK together with the chosen Action. Written from PrintInfo's calls (no list part holds it); its
	/// texts are the grid's print options strings.
	/// </summary>
	public class PrintOptionsForm : Form
	{
		/// <summary>Repeat the column footers on every page.</summary>
		protected internal CheckBox m_chkColFooter;
		/// <summary>Repeat the column headers on every page.</summary>
		protected internal CheckBox m_chkColHeader;
		/// <summary>Print with the list's colours.</summary>
		protected internal CheckBox m_chkUseGridColors;
		/// <summary>Repeat the list's caption on every page.</summary>
		protected internal CheckBox m_chkGridHeader;
		/// <summary>Repeat the split captions on every page.</summary>
		protected internal CheckBox m_chkSplitHeader;
		/// <summary>Print horizontal splits.</summary>
		protected internal CheckBox m_chkPrintHorzSplits;
		/// <summary>Show the progress window while the document is built.</summary>
		protected internal CheckBox m_chkShowProgress;
		/// <summary>One preview or export form for each page.</summary>
		protected internal CheckBox m_chkOneFormPerPage;
		/// <summary>How columns break across pages, in the order of PrintInfo.PageBreaksEnum.</summary>
		protected internal ComboBox m_cmbHorzPageBreak;
		/// <summary>How columns fill the page width, in the order of PrintInfo.FillEmptyEnum.</summary>
		protected internal ComboBox m_cmbStretchToWidth;
		/// <summary>How cell text wraps, in the order of PrintInfo.WrapTextEnum.</summary>
		protected internal ComboBox m_cmbWrapText;
		/// <summary>The page footer (parts separated by \t).</summary>
		protected internal TextBox m_txtFooter;
		/// <summary>The page header (parts separated by \t).</summary>
		protected internal TextBox m_txtHeader;
		/// <summary>The page footer's height.</summary>
		protected internal NumericUpDown m_numFooterHeight;
		/// <summary>The page header's height.</summary>
		protected internal NumericUpDown m_numHeaderHeight;
		/// <summary>The most a row may stretch to (with RowHeight StretchToMax).</summary>
		protected internal NumericUpDown m_numMaxRowHeight;

		private readonly ComboBox _cmbRowHeight;
		private readonly TextBox _txtFileName;
		private readonly Label _lblFileName;
		private readonly Button _ok;
		private readonly Button _cancel;
		private PrintInfo.ActionFlags _action = PrintInfo.ActionFlags.Preview | PrintInfo.ActionFlags.Print;
		private PrintInfo.ActionFlags _actionMask = PrintInfo.ActionFlags.MaskAll;

		/// <summary>Creates the dialog with its controls.</summary>
		public PrintOptionsForm()
		{
			SuspendLayout();
			Text = "Print Options";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(440, 330);

			int y = 12;
			m_txtHeader = AddText("Page header", ref y, out m_numHeaderHeight);
			m_txtFooter = AddText("Page footer", ref y, out m_numFooterHeight);

			m_cmbHorzPageBreak = AddCombo("Column breaks", ref y,
				"Fit columns on one page", "Clip columns in page", "Break on splits", "Break on any column");
			m_cmbStretchToWidth = AddCombo("Fill page width", ref y,
				"Stretch all columns", "Do not stretch", "Stretch last column");
			m_cmbWrapText = AddCombo("Text", ref y, "Wrap all text", "Do not wrap text", "Wrap like columns");
			_cmbRowHeight = AddCombo("Row height", ref y, "Stretch to fit", "Fixed", "Stretch up to value");
			_cmbRowHeight.SelectedIndexChanged += delegate { m_numMaxRowHeight.Enabled = RowHeight == PrintInfo.RowHeightEnum.StretchToMax; };
			m_numMaxRowHeight = new NumericUpDown();
			m_numMaxRowHeight.SetBounds(330, y - 27, 98, 21);
			Controls.Add(m_numMaxRowHeight);

			m_chkColHeader = AddCheck("Column headers", 12, y);
			m_chkColFooter = AddCheck("Column footers", 150, y);
			m_chkGridHeader = AddCheck("List caption", 290, y);
			y += 24;
			m_chkSplitHeader = AddCheck("Split captions", 12, y);
			m_chkPrintHorzSplits = AddCheck("Horizontal splits", 150, y);
			m_chkUseGridColors = AddCheck("List colours", 290, y);
			y += 24;
			m_chkShowProgress = AddCheck("Show progress", 12, y);
			m_chkOneFormPerPage = AddCheck("One form per page", 150, y);
			y += 30;

			_lblFileName = new Label();
			_lblFileName.Text = "Export to";
			_lblFileName.SetBounds(12, y + 3, 110, 18);
			_txtFileName = new TextBox();
			_txtFileName.SetBounds(126, y, 302, 21);
			Controls.Add(_lblFileName);
			Controls.Add(_txtFileName);
			y += 32;

			_ok = new Button();
			_ok.SetBounds(272, y, 75, 23);
			_ok.Click += new EventHandler(OnOkClick);
			_cancel = new Button();
			_cancel.Text = "Cancel";
			_cancel.DialogResult = DialogResult.Cancel;
			_cancel.SetBounds(353, y, 75, 23);
			Controls.Add(_ok);
			Controls.Add(_cancel);
			AcceptButton = _ok;
			CancelButton = _cancel;
			ClientSize = new Size(440, y + 35);
			ResumeLayout(false);
			UpdateAction();
		}

		/// <summary>The exporter the document goes to (null when printing or previewing).</summary>
		public object Exporter { get; set; }

		/// <summary>Builds the document into the exporter (PrintInfo's SetExportDoc).</summary>
		internal PrintInfo.SetExportDocument SetExportDocument { get; set; }

		/// <summary>The file an export writes.</summary>
		public string OutputFileName
		{
			get { return _txtFileName.Text; }
			set { _txtFileName.Text = value ?? string.Empty; }
		}

		/// <summary>The actions the dialog offers; after OK, the one the user chose.</summary>
		public PrintInfo.ActionFlags Action
		{
			get { return _action; }
			set { _action = value; }
		}

		/// <summary>The action the dialog was opened for (Print, Preview or Export); OK chooses it.</summary>
		public PrintInfo.ActionFlags ActionMask
		{
			get { return _actionMask; }
			set { _actionMask = value; UpdateAction(); }
		}

		/// <summary>How tall rows get.</summary>
		public PrintInfo.RowHeightEnum RowHeight
		{
			get { return (PrintInfo.RowHeightEnum)Math.Max(0, _cmbRowHeight.SelectedIndex); }
			set { _cmbRowHeight.SelectedIndex = (int)value; }
		}

		/// <summary>How columns break across pages.</summary>
		public PrintInfo.PageBreaksEnum PageBreaks
		{
			get { return (PrintInfo.PageBreaksEnum)Math.Max(0, m_cmbHorzPageBreak.SelectedIndex); }
			set { m_cmbHorzPageBreak.SelectedIndex = (int)value; }
		}

		/// <summary>How columns fill the page width.</summary>
		public PrintInfo.FillEmptyEnum FillEmpty
		{
			get { return (PrintInfo.FillEmptyEnum)Math.Max(0, m_cmbStretchToWidth.SelectedIndex); }
			set { m_cmbStretchToWidth.SelectedIndex = (int)value; }
		}

		/// <summary>How cell text wraps.</summary>
		public PrintInfo.WrapTextEnum WrapText
		{
			get { return (PrintInfo.WrapTextEnum)Math.Max(0, m_cmbWrapText.SelectedIndex); }
			set { m_cmbWrapText.SelectedIndex = (int)value; }
		}

		/// <summary>
		/// OK chooses the action the dialog was opened for. An export needs a file name; before it
		/// closes, the document is built into the exporter.
		/// </summary>
		private void OnOkClick(object sender, EventArgs e)
		{
			PrintInfo.ActionFlags chosen = ChosenAction();
			if (chosen == PrintInfo.ActionFlags.Export)
			{
				if (OutputFileName.Trim().Length == 0)
				{
					MessageBox.Show(this, "Please provide a file name", Text);
					return;
				}
				if (Exporter != null && SetExportDocument != null)
					SetExportDocument(Exporter);
			}
			_action = chosen;
			DialogResult = DialogResult.OK;
		}

		/// <summary>The single action OK stands for: the mask's when it names one, else preview before print.</summary>
		private PrintInfo.ActionFlags ChosenAction()
		{
			foreach (PrintInfo.ActionFlags a in new[] { PrintInfo.ActionFlags.Export, PrintInfo.ActionFlags.Preview, PrintInfo.ActionFlags.Print })
				if (_actionMask == a)
					return a;
			foreach (PrintInfo.ActionFlags a in new[] { PrintInfo.ActionFlags.Preview, PrintInfo.ActionFlags.Print, PrintInfo.ActionFlags.Export })
				if ((_action & _actionMask & a) != 0)
					return a;
			return PrintInfo.ActionFlags.None;
		}

		private void UpdateAction()
		{
			PrintInfo.ActionFlags chosen = ChosenAction();
			_ok.Text = chosen == PrintInfo.ActionFlags.Export ? "Export" : chosen == PrintInfo.ActionFlags.Print ? "Print" : "Print Preview";
			_lblFileName.Visible = _txtFileName.Visible = chosen == PrintInfo.ActionFlags.Export;
		}

		private TextBox AddText(string caption, ref int y, out NumericUpDown height)
		{
			Label label = new Label();
			label.Text = caption;
			label.SetBounds(12, y + 3, 110, 18);
			TextBox text = new TextBox();
			text.SetBounds(126, y, 198, 21);
			height = new NumericUpDown();
			height.Maximum = 1000;
			height.SetBounds(330, y, 98, 21);
			Controls.Add(label);
			Controls.Add(text);
			Controls.Add(height);
			y += 27;
			return text;
		}

		private ComboBox AddCombo(string caption, ref int y, params string[] items)
		{
			Label label = new Label();
			label.Text = caption;
			label.SetBounds(12, y + 3, 110, 18);
			ComboBox combo = new ComboBox();
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Items.AddRange(items);
			combo.SelectedIndex = 0;
			combo.SetBounds(126, y, 198, 21);
			Controls.Add(label);
			Controls.Add(combo);
			y += 27;
			return combo;
		}

		private CheckBox AddCheck(string caption, int x, int y)
		{
			CheckBox check = new CheckBox();
			check.Text = caption;
			check.SetBounds(x, y, 135, 20);
			Controls.Add(check);
			return check;
		}
	}
}
