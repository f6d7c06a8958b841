/*
 * Edits one print style in a modal dialog. The public constructor copies the style's fonts,
 * colors, header and footer texts and reverse flag into the designer controls, turning raw print
 * tags into readable placeholders. It then builds one input control per custom tag. On OK,
 * btnOk_Click writes everything back into the same style object, turns placeholders back into raw
 * tags and stores each generated control's value in its tag. _tagControls links generated controls
 * to their tags, and _activeText links the six header/footer boxes to the toolbar insert buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using C1.Win;
using C1.Win.Localization;
using C1.MisaVia.Printing;

namespace C1.Win.MisaVia.Printing
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	[EndUserLocalizeOptions()]
	public class PrintStyleOptionsForm : Form
	{
		[EndUserLocalizeOptions(true)]
		private TextBox _activeText;
		/// <summary>
		/// Edited in place: btnOk_Click assigns its properties directly and the form keeps no copy.
		/// </summary>
		private C1.MisaVia.Printing.PrintStyle _style;
		private System.ComponentModel.IContainer components;
		[EndUserLocalizeOptions(true)]
		private TextBox txtStyleDescription;
		[EndUserLocalizeOptions(true)]
		private TabControl tabControl;
		private TabPage pageFormat;
		private TabPage pageColontitles;
		private Button btnOk;
		private Button btnCancel;
		private Label lblName;
		private GroupBox grpPreview;
		[EndUserLocalizeOptions(true)]
		private PictureBox imPreview;
		private GroupBox grpFonts;
		private GroupBox grpOptions;
		private Label lblFooter;
		private Label lblHeader;
		private CheckBox chkReverseHeaders;
		[EndUserLocalizeOptions(true)]
		private TextBox txtFooterRight;
		[EndUserLocalizeOptions(true)]
		private TextBox txtFooterCenter;
		[EndUserLocalizeOptions(true)]
		private TextBox txtFooterLeft;
		[EndUserLocalizeOptions(true)]
		private TextBox txtHeaderRight;
		[EndUserLocalizeOptions(true)]
		private TextBox txtHeaderCenter;
		[EndUserLocalizeOptions(true)]
		private TextBox txtHeaderLeft;
		private Label lblAppointmentsFont;
		private Label lblDateFont;
		[EndUserLocalizeOptions(true)]
		private FontPicker fntAppointments;
		[EndUserLocalizeOptions(true)]
		private FontPicker fntDateHeadings;
		[EndUserLocalizeOptions(true)]
		private FontPicker fntFooter;
		[EndUserLocalizeOptions(true)]
		private FontPicker fntHeader;
		[EndUserLocalizeOptions(true)]
		private ToolStrip toolStrip1;
		private ToolStripButton btnPage;
		private ToolStripButton btnPages;
		private ToolStripButton btnDate;
		private ToolStripButton btnTime;

		/// <summary>
		/// Filled by InitCustomTagControls and read back by control type in btnOk_Click.
		/// </summary>
		private Dictionary<TagInfo, Control> _tagControls = new Dictionary<TagInfo, Control>();
		/// <summary>
		/// Key is the raw print tag text and value is the readable placeholder shown to the user;
		/// both conversion methods walk this map in opposite directions.
		/// </summary>
		private Dictionary<string, string> _standardTags = new Dictionary<string, string>();
		/// <summary>
		/// The public constructor replaces this before InitializeComponent runs, so the FontPickers
		/// created there receive the caller's culture.
		/// </summary>
		private System.Globalization.CultureInfo _culture = System.Globalization.CultureInfo.CurrentUICulture;

		/// <summary>
		/// Builds and localizes the designer layout only: no style is loaded and no placeholder map
		/// or tag controls are created.
		/// </summary>
		internal PrintStyleOptionsForm()
		{
			this.InitializeComponent();
			StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType());
		}

		public PrintStyleOptionsForm(C1.MisaVia.Printing.PrintStyle style, System.Globalization.CultureInfo culture)
		{
			// Must be set before InitializeComponent, which passes _culture to each FontPicker.
			_culture = culture;
			this.InitializeComponent();
			StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType(), _culture);

			// For example, a header "Page [PageNo]" is shown to the user as "Page [Page number]".
			_standardTags.Add("[PageNo]", "[Page number]");
			_standardTags.Add("[PageCount]", "[Page count]");
			_standardTags.Add("[GeneratedDateTime]", "[Date printed]");
			_standardTags.Add("[CDate(Document.SystemTags!GeneratedDateTime.Value).ToString(\"T\")]", "[Time printed]");

			_style = style;
			// Called before any style property is read into the controls; btnOk_Click mirrors this
			// with UpdateTagsFromStyle after writing them back.
			_style.FillStyleFromTags();

			txtStyleDescription.Text = style.DisplayName;
			if (style.PreviewImage != null)
			{
				imPreview.Image = style.PreviewImage;
			}

			// Appends to the designer's "Page Setup: " title, so this must follow
			// InitializeComponent.
			this.Text += " " + style.DisplayName;

			this.fntDateHeadings.Value = style.DateHeadingsFont;
			this.fntAppointments.Value = style.AppointmentsFont;
			this.fntHeader.Value = style.HeaderFont;
			this.fntHeader.Color = style.HeaderColor;
			this.fntFooter.Value = style.FooterFont;
			this.fntFooter.Color = style.FooterColor;

			this.txtFooterCenter.Text = ConvertToUITags(style.FooterCenter);
			this.txtFooterLeft.Text = ConvertToUITags(style.FooterLeft);
			this.txtFooterRight.Text = ConvertToUITags(style.FooterRight);
			this.txtHeaderCenter.Text = ConvertToUITags(style.HeaderCenter);
			this.txtHeaderLeft.Text = ConvertToUITags(style.HeaderLeft);
			this.txtHeaderRight.Text = ConvertToUITags(style.HeaderRight);
			this.chkReverseHeaders.Checked = style.ReverseOnEvenPages;

			// Runs last because it resizes the form from the final size of grpOptions.
			InitCustomTagControls();
		}

		/// <summary>
		/// The button's DialogResult is OK, so the form closes after this handler; Cancel has no
		/// handler and leaves the style's properties and tags as they were after construction.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			_style.DateHeadingsFont = this.fntDateHeadings.Value;
			_style.AppointmentsFont = this.fntAppointments.Value;
			_style.HeaderFont = this.fntHeader.Value;
			_style.HeaderColor = this.fntHeader.Color;
			_style.FooterFont = this.fntFooter.Value;
			_style.FooterColor = this.fntFooter.Color;

			_style.FooterCenter = ConvertToPrintDocTags(this.txtFooterCenter.Text);
			_style.FooterLeft = ConvertToPrintDocTags(this.txtFooterLeft.Text);
			_style.FooterRight = ConvertToPrintDocTags(this.txtFooterRight.Text);
			_style.HeaderCenter = ConvertToPrintDocTags(this.txtHeaderCenter.Text);
			_style.HeaderLeft = ConvertToPrintDocTags(this.txtHeaderLeft.Text);
			_style.HeaderRight = ConvertToPrintDocTags(this.txtHeaderRight.Text);
			_style.ReverseOnEvenPages = this.chkReverseHeaders.Checked;
			// Custom tag values are assigned after this call, in the loop below.
			_style.UpdateTagsFromStyle();

			foreach (TagInfo tag in _tagControls.Keys)
			{
				Control c = _tagControls[tag];
				// The stored value's type follows the control: string, bool, decimal, DateTime, or
				// the Key of the selected list item.
				if (c is TextBox)
				{
					tag.Value = ((TextBox)c).Text;
				}
				else if (c is CheckBox)
				{
					tag.Value = ((CheckBox)c).Checked;
				}
				else if (c is NumericUpDown)
				{
					tag.Value = ((NumericUpDown)c).Value;
				}
				else if (c is DateTimePicker)
				{
					tag.Value = ((DateTimePicker)c).Value;
				}
				else if (c is ListBox)
				{
					// With no selection SelectedItem is null, the type test fails and the tag
					// keeps its previous value.
					if (((ListBox)c).SelectedItem is ComboBoxItem)
						tag.Value = ((ComboBoxItem)((ListBox)c).SelectedItem).Key;
				}
				else if (c is ComboBox)
				{
					if (((ComboBox)c).SelectedItem is ComboBoxItem)
						tag.Value = ((ComboBoxItem)((ComboBox)c).SelectedItem).Key;
				}
			}
		}

		/// <summary>
		/// Each toolbar button inserts the readable placeholder, not the raw tag;
		/// ConvertToPrintDocTags restores the raw tag on OK.
		/// </summary>
		private void btnPages_Click(object sender, EventArgs e)
		{
			InsertTag(_standardTags["[PageCount]"]);
		}

		private void btnTime_Click(object sender, EventArgs e)
		{
			InsertTag(_standardTags["[CDate(Document.SystemTags!GeneratedDateTime.Value).ToString(\"T\")]"]);
		}

		private void btnDate_Click(object sender, EventArgs e)
		{
			InsertTag(_standardTags["[GeneratedDateTime]"]);
		}

		private void btnPage_Click(object sender, EventArgs e)
		{
			InsertTag(_standardTags["[PageNo]"]);
		}

		/// <summary>
		/// The toolbar is enabled only while one of the six header/footer boxes or the toolbar
		/// itself holds focus.
		/// </summary>
		private void txt_FocusChanged(object sender, EventArgs e)
		{
			_activeText = sender as TextBox;
			bool enable = txtHeaderRight.Focused || txtHeaderLeft.Focused || txtHeaderCenter.Focused ||
				txtFooterRight.Focused || txtFooterLeft.Focused || txtFooterCenter.Focused;
			if (!enable)
				enable = enable || toolStrip1.ContainsFocus;
			toolStrip1.Enabled = enable;
		}

		/// <summary>
		/// Refocuses the remembered box, then pastes at its caret, replacing any selected text;
		/// does nothing until a box has been entered.
		/// </summary>
		private void InsertTag(string str)
		{
			if (_activeText != null)
			{
				_activeText.Focus();
				_activeText.Paste(str);
			}
		}

		/// <summary>
		/// Lays out custom tag controls top to bottom in grpOptions, starting at y = 16 and adding
		/// control height plus 6 per row. A label, when shown, sits at x = 8 and pushes its input
		/// to 8 + label width + 6. Inputs placed this way are later right-aligned to the widest
		/// such offset. For example, labels 40 and 70 wide put inputs at 54 and 84, and both end at
		/// 84. Inputs without a label stay at 8 and are not aligned.
		/// </summary>
		private void InitCustomTagControls()
		{
			int currentTop = 16;
			int currentLeft = 8;
			int maxLeft = currentLeft;
			List<Control> inputControls = new List<Control>();
			List<TextBox> textControls = new List<TextBox>();
			foreach (TagInfo tag in _style.Tags.Values)
			{
				// Standard tags and tags with ShowInDialog false get no control.
				if (!_style.IsStandardTag(tag) && tag.ShowInDialog)
				{
					currentLeft = 8;
					if (tag.InputParams != null)
					{
						if (tag.InputParams.IsShowLabel)
						{
							Label lblTag = new System.Windows.Forms.Label();
							lblTag.AutoSize = true;
							lblTag.Text = C1.Win.MisaVia.Localization.Strings.PrintingStrings.TryFindValue(tag.Description, _culture);
							lblTag.Top = currentTop;
							lblTag.Left = currentLeft;
							this.grpOptions.Controls.Add(lblTag);
							currentLeft += lblTag.Width + 6;
						}
					}
					if (tag.InputParams is TagBoolInputParams)
					{
						CheckBox ctrl = new System.Windows.Forms.CheckBox();
						ctrl.Text = C1.Win.MisaVia.Localization.Strings.PrintingStrings.TryFindValue(tag.Description, _culture);
						// tag.Value must hold a bool here or the cast throws; the other branches
						// likewise cast to string, int and DateTime.
						ctrl.Checked = (bool)tag.Value;
						ctrl.AutoSize = true;
						ctrl.Top = currentTop;
						ctrl.Left = currentLeft;
						if (currentLeft > 8)
						{
							inputControls.Add(ctrl);
							if (currentLeft > maxLeft)
							{
								maxLeft = currentLeft;
							}
						}
						grpOptions.Controls.Add(ctrl);
						_tagControls.Add(tag, ctrl);
						currentTop += 6 + ctrl.Height;
					}
					else if (tag.InputParams is TagStringInputParams)
					{
						TextBox ctrl = new System.Windows.Forms.TextBox();
						ctrl.Text = (string)tag.Value;
						ctrl.MaxLength = ((TagStringInputParams)tag.InputParams).MaxLength;
						ctrl.AutoSize = true;
						ctrl.Top = currentTop;
						ctrl.Left = currentLeft;
						if (currentLeft > 8)
						{
							inputControls.Add(ctrl);
							if (currentLeft > maxLeft)
							{
								maxLeft = currentLeft;
							}
						}
						textControls.Add(ctrl);
						grpOptions.Controls.Add(ctrl);
						_tagControls.Add(tag, ctrl);
						currentTop += 6 + ctrl.Height;
					}
					else if (tag.InputParams is TagNumericInputParams)
					{
						NumericUpDown ctrl = new System.Windows.Forms.NumericUpDown();
						ctrl.DecimalPlaces = 0;
						ctrl.Maximum = (decimal)((TagNumericInputParams)tag.InputParams).Maximum;
						ctrl.Minimum = (decimal)((TagNumericInputParams)tag.InputParams).Minimum;
						ctrl.Increment = (decimal)((TagNumericInputParams)tag.InputParams).Increment;
						ctrl.AutoSize = true;
						ctrl.Top = currentTop;
						ctrl.Left = currentLeft;
						// Value is set after Minimum and Maximum; NumericUpDown throws if the
						// value falls outside that range.
						ctrl.Value = (int)tag.Value;
						if (currentLeft > 8)
						{
							inputControls.Add(ctrl);
							if (currentLeft > maxLeft)
							{
								maxLeft = currentLeft;
							}
						}
						grpOptions.Controls.Add(ctrl);
						_tagControls.Add(tag, ctrl);
						currentTop += 6 + ctrl.Height;
					}
					else if (tag.InputParams is TagDateTimeInputParams)
					{
						DateTimePicker ctrl = new System.Windows.Forms.DateTimePicker();
						ctrl.Format = (DateTimePickerFormat)((TagDateTimeInputParams)tag.InputParams).Format;
						// Time format shows spin buttons instead of the drop-down calendar.
						if (ctrl.Format == DateTimePickerFormat.Time)
						{
							ctrl.ShowUpDown = true;
						}

						ctrl.Value = (DateTime)tag.Value;
						ctrl.Top = currentTop;
						ctrl.Left = currentLeft;
						if (currentLeft > 8)
						{
							inputControls.Add(ctrl);
							if (currentLeft > maxLeft)
							{
								maxLeft = currentLeft;
							}
						}
						grpOptions.Controls.Add(ctrl);
						_tagControls.Add(tag, ctrl);
						currentTop += 6 + ctrl.Height;
					}
					else if (tag.InputParams is TagListInputParams)
					{
						TagListInputParams listParams = (TagListInputParams)tag.InputParams;
						ListControl ctrl = null;
						// PreferListBox yields a ListBox and any other type a ComboBox. Both wrap
						// each raw item with its localized label and preselect the item equal to
						// tag.Value, leaving nothing selected if none matches.
						if (listParams.Type == ListControlType.PreferListBox)
						{
							ListBox list = new ListBox();
							list.DisplayMember = "Value";
							object selected = null;
							foreach (object item in listParams.Items)
							{
								string label = C1.Win.MisaVia.Localization.Strings.PrintingStrings.TryFindValue(item.ToString(), _culture);
								ComboBoxItem ccItem = new ComboBoxItem(item, label);
								if (item.Equals(tag.Value))
									selected = ccItem;
								list.Items.Add(ccItem);
							}
							list.SelectedItem = selected;
							ctrl = list;
						}
						else
						{
							ComboBox combo = new ComboBox();
							combo.DisplayMember = "Value";
							object selected = null;
							foreach (object item in listParams.Items)
							{
								string label = C1.Win.MisaVia.Localization.Strings.PrintingStrings.TryFindValue(item.ToString(), _culture);
								ComboBoxItem ccItem = new ComboBoxItem(item, label);
								if (item.Equals(tag.Value))
									selected = ccItem;
								combo.Items.Add(ccItem);
							}
							combo.SelectedItem = selected;
							ctrl = combo;
						}
						ctrl.Top = currentTop;
						ctrl.Left = currentLeft;
						if (currentLeft > 8)
						{
							inputControls.Add(ctrl);
							if (currentLeft > maxLeft)
							{
								maxLeft = currentLeft;
							}
						}
						grpOptions.Controls.Add(ctrl);
						_tagControls.Add(tag, ctrl);
						currentTop += 6 + ctrl.Height;
					}
				}
			}

			//align all inputs to the right
			foreach (Control ctrl1 in inputControls)
			{
				ctrl1.Left = maxLeft;
			}

			//adjust dialog's size
			int delta = (grpOptions.Height) - grpFonts.Height;
			if (delta > 0)
			{
				this.Height += delta;
			}
			// With the designer sizes, 10 + 262 + 8 − 280 = 0, so the form widens only once
			// grpOptions grows past 262.
			delta = ((grpOptions.Left + grpOptions.Width + 8) - grpFonts.Left);
			if (delta > 0)
			{
				this.Width += delta;
			}
			// Runs after resizing so text boxes stretch to 8 pixels inside grpOptions' final right
			// edge.
			foreach (TextBox ctrl2 in textControls)
			{
				ctrl2.Width = grpOptions.Width - 8 - ctrl2.Left;
			}
		}

		/// <summary>
		/// Plain case-sensitive Replace per map entry, for example "Page [PageNo] of [PageCount]"
		/// becomes "Page [Page number] of [Page count]".
		/// </summary>
		private string ConvertToUITags(string source)
		{
			string result = source;
			foreach (KeyValuePair<string, string> oTag in _standardTags)
			{
				result = result.Replace(oTag.Key, oTag.Value);
			}
			return result;
		}

		/// <summary>
		/// Any text matching a placeholder becomes the raw tag, including placeholders the user
		/// typed by hand.
		/// </summary>
		private string ConvertToPrintDocTags(string source)
		{
			string result = source;
			foreach (KeyValuePair<string, string> oTag in _standardTags)
			{
				result = result.Replace(oTag.Value, oTag.Key);
			}
			return result;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds only designer-created components; dynamically added tag controls
			// are children of grpOptions.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.RightToLeftLayout = true;
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintStyleOptionsForm));
			this.txtStyleDescription = new System.Windows.Forms.TextBox();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.pageFormat = new System.Windows.Forms.TabPage();
			this.grpFonts = new System.Windows.Forms.GroupBox();
			this.lblAppointmentsFont = new System.Windows.Forms.Label();
			this.lblDateFont = new System.Windows.Forms.Label();
			this.grpOptions = new System.Windows.Forms.GroupBox();
			this.grpPreview = new System.Windows.Forms.GroupBox();
			this.imPreview = new System.Windows.Forms.PictureBox();
			this.pageColontitles = new System.Windows.Forms.TabPage();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.btnPage = new System.Windows.Forms.ToolStripButton();
			this.btnPages = new System.Windows.Forms.ToolStripButton();
			this.btnDate = new System.Windows.Forms.ToolStripButton();
			this.btnTime = new System.Windows.Forms.ToolStripButton();
			this.chkReverseHeaders = new System.Windows.Forms.CheckBox();
			this.txtFooterRight = new System.Windows.Forms.TextBox();
			this.txtFooterCenter = new System.Windows.Forms.TextBox();
			this.txtFooterLeft = new System.Windows.Forms.TextBox();
			this.txtHeaderRight = new System.Windows.Forms.TextBox();
			this.txtHeaderCenter = new System.Windows.Forms.TextBox();
			this.txtHeaderLeft = new System.Windows.Forms.TextBox();
			this.fntHeader = new C1.Win.MisaVia.Printing.FontPicker(this._culture);
			this.fntFooter = new C1.Win.MisaVia.Printing.FontPicker(this._culture);
			this.fntDateHeadings = new C1.Win.MisaVia.Printing.FontPicker(this._culture);
			this.fntAppointments = new C1.Win.MisaVia.Printing.FontPicker(this._culture);
			this.lblFooter = new System.Windows.Forms.Label();
			this.lblHeader = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblName = new System.Windows.Forms.Label();
			this.tabControl.SuspendLayout();
			this.pageFormat.SuspendLayout();
			this.grpFonts.SuspendLayout();
			this.grpPreview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imPreview)).BeginInit();
			this.pageColontitles.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtStyleDescription
			// 
			this.txtStyleDescription.BackColor = System.Drawing.SystemColors.Control;
			this.txtStyleDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.txtStyleDescription.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtStyleDescription.Location = new System.Drawing.Point(120, 11);
			this.txtStyleDescription.Margin = new System.Windows.Forms.Padding(4);
			this.txtStyleDescription.Name = "txtStyleDescription";
			this.txtStyleDescription.ReadOnly = true;
			this.txtStyleDescription.Size = new System.Drawing.Size(282, 24);
			this.txtStyleDescription.TabIndex = 0;
			this.txtStyleDescription.TabStop = false;
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.pageFormat);
			this.tabControl.Controls.Add(this.pageColontitles);
			this.tabControl.Location = new System.Drawing.Point(15, 45);
			this.tabControl.Margin = new System.Windows.Forms.Padding(4);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(582, 395);
			this.tabControl.TabIndex = 1;
			// 
			// pageFormat
			// 
			this.pageFormat.Controls.Add(this.grpFonts);
			this.pageFormat.Controls.Add(this.grpOptions);
			this.pageFormat.Controls.Add(this.grpPreview);
			this.pageFormat.Location = new System.Drawing.Point(4, 26);
			this.pageFormat.Margin = new System.Windows.Forms.Padding(4);
			this.pageFormat.Name = "pageFormat";
			this.pageFormat.Padding = new System.Windows.Forms.Padding(4);
			this.pageFormat.Size = new System.Drawing.Size(574, 365);
			this.pageFormat.TabIndex = 0;
			this.pageFormat.Text = "Format";
			this.pageFormat.UseVisualStyleBackColor = true;
			// 
			// grpFonts
			// 
			this.grpFonts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpFonts.AutoSize = true;
			this.grpFonts.Controls.Add(this.fntAppointments);
			this.grpFonts.Controls.Add(this.fntDateHeadings);
			this.grpFonts.Controls.Add(this.lblAppointmentsFont);
			this.grpFonts.Controls.Add(this.lblDateFont);
			this.grpFonts.Location = new System.Drawing.Point(280, 141);
			this.grpFonts.Margin = new System.Windows.Forms.Padding(4);
			this.grpFonts.Name = "grpFonts";
			this.grpFonts.Padding = new System.Windows.Forms.Padding(4);
			this.grpFonts.Size = new System.Drawing.Size(284, 214);
			this.grpFonts.TabIndex = 2;
			this.grpFonts.TabStop = false;
			this.grpFonts.Text = "Fonts";
			// 
			// fntAppointments
			// 
			this.fntAppointments.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.fntAppointments.Location = new System.Drawing.Point(11, 139);
			this.fntAppointments.Margin = new System.Windows.Forms.Padding(5);
			this.fntAppointments.Name = "fntAppointments";
			this.fntAppointments.Size = new System.Drawing.Size(264, 30);
			this.fntAppointments.TabIndex = 3;
			// 
			// fntDateHeadings
			// 
			this.fntDateHeadings.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.fntDateHeadings.Location = new System.Drawing.Point(11, 59);
			this.fntDateHeadings.Margin = new System.Windows.Forms.Padding(5);
			this.fntDateHeadings.Name = "fntDateHeadings";
			this.fntDateHeadings.Size = new System.Drawing.Size(264, 30);
			this.fntDateHeadings.TabIndex = 1;
			// 
			// lblAppointmentsFont
			// 
			this.lblAppointmentsFont.AutoSize = true;
			this.lblAppointmentsFont.Location = new System.Drawing.Point(8, 108);
			this.lblAppointmentsFont.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblAppointmentsFont.Name = "lblAppointmentsFont";
			this.lblAppointmentsFont.Size = new System.Drawing.Size(93, 17);
			this.lblAppointmentsFont.TabIndex = 2;
			this.lblAppointmentsFont.Text = "Appointments";
			// 
			// lblDateFont
			// 
			this.lblDateFont.AutoSize = true;
			this.lblDateFont.Location = new System.Drawing.Point(8, 34);
			this.lblDateFont.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblDateFont.Name = "lblDateFont";
			this.lblDateFont.Size = new System.Drawing.Size(95, 17);
			this.lblDateFont.TabIndex = 0;
			this.lblDateFont.Text = "Date headings";
			// 
			// grpOptions
			// 
			this.grpOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpOptions.AutoSize = true;
			this.grpOptions.Location = new System.Drawing.Point(10, 141);
			this.grpOptions.Margin = new System.Windows.Forms.Padding(4);
			this.grpOptions.Name = "grpOptions";
			this.grpOptions.Padding = new System.Windows.Forms.Padding(4);
			this.grpOptions.Size = new System.Drawing.Size(262, 214);
			this.grpOptions.TabIndex = 1;
			this.grpOptions.TabStop = false;
			this.grpOptions.Text = "Options";
			// 
			// grpPreview
			// 
			this.grpPreview.Controls.Add(this.imPreview);
			this.grpPreview.Location = new System.Drawing.Point(156, 8);
			this.grpPreview.Margin = new System.Windows.Forms.Padding(4);
			this.grpPreview.Name = "grpPreview";
			this.grpPreview.Padding = new System.Windows.Forms.Padding(4);
			this.grpPreview.Size = new System.Drawing.Size(250, 125);
			this.grpPreview.TabIndex = 0;
			this.grpPreview.TabStop = false;
			this.grpPreview.Text = "Preview:";
			// 
			// imPreview
			// 
			this.imPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.imPreview.Location = new System.Drawing.Point(64, 15);
			this.imPreview.Margin = new System.Windows.Forms.Padding(4);
			this.imPreview.Name = "imPreview";
			this.imPreview.Size = new System.Drawing.Size(125, 102);
			this.imPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.imPreview.TabIndex = 0;
			this.imPreview.TabStop = false;
			// 
			// pageColontitles
			// 
			this.pageColontitles.Controls.Add(this.toolStrip1);
			this.pageColontitles.Controls.Add(this.fntFooter);
			this.pageColontitles.Controls.Add(this.fntHeader);
			this.pageColontitles.Controls.Add(this.chkReverseHeaders);
			this.pageColontitles.Controls.Add(this.txtFooterRight);
			this.pageColontitles.Controls.Add(this.txtFooterCenter);
			this.pageColontitles.Controls.Add(this.txtFooterLeft);
			this.pageColontitles.Controls.Add(this.txtHeaderRight);
			this.pageColontitles.Controls.Add(this.txtHeaderCenter);
			this.pageColontitles.Controls.Add(this.txtHeaderLeft);
			this.pageColontitles.Controls.Add(this.lblFooter);
			this.pageColontitles.Controls.Add(this.lblHeader);
			this.pageColontitles.Location = new System.Drawing.Point(4, 26);
			this.pageColontitles.Margin = new System.Windows.Forms.Padding(4);
			this.pageColontitles.Name = "pageColontitles";
			this.pageColontitles.Padding = new System.Windows.Forms.Padding(4);
			this.pageColontitles.Size = new System.Drawing.Size(574, 365);
			this.pageColontitles.TabIndex = 1;
			this.pageColontitles.Text = "Header/Footer";
			this.pageColontitles.UseVisualStyleBackColor = true;
			// 
			// toolStrip1
			// 
			this.toolStrip1.CanOverflow = false;
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPage,
            this.btnPages,
            this.btnDate,
            this.btnTime});
			this.toolStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.toolStrip1.Enabled = false;
			this.toolStrip1.Location = new System.Drawing.Point(235, 300);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(126, 25);
			this.toolStrip1.TabIndex = 17;
			// 
			// btnPage
			// 
			this.btnPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPage.Image = global::C1.Win.MisaVia.Properties.Resources.btnPage;
			this.btnPage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPage.Name = "btnPage";
			this.btnPage.Size = new System.Drawing.Size(23, 22);
			this.btnPage.ToolTipText = "Insert page field";
			this.btnPage.Click += new System.EventHandler(this.btnPage_Click);
			// 
			// btnPages
			// 
			this.btnPages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPages.Image = global::C1.Win.MisaVia.Properties.Resources.btnPages;
			this.btnPages.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPages.Name = "btnPages";
			this.btnPages.Size = new System.Drawing.Size(23, 22);
			this.btnPages.ToolTipText = "Insert number of pages field";
			this.btnPages.Click += new System.EventHandler(this.btnPages_Click);
			// 
			// btnDate
			// 
			this.btnDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnDate.Image = global::C1.Win.MisaVia.Properties.Resources.btnDate;
			this.btnDate.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDate.Name = "btnDate";
			this.btnDate.Size = new System.Drawing.Size(23, 22);
			this.btnDate.ToolTipText = "Insert date printed field";
			this.btnDate.Click += new System.EventHandler(this.btnDate_Click);
			// 
			// btnTime
			// 
			this.btnTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnTime.Image = global::C1.Win.MisaVia.Properties.Resources.btnTime;
			this.btnTime.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnTime.Name = "btnTime";
			this.btnTime.Size = new System.Drawing.Size(23, 22);
			this.btnTime.ToolTipText = "Insert time printed field";
			this.btnTime.Click += new System.EventHandler(this.btnTime_Click);
			// 
			// fntFooter
			// 
			this.fntFooter.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.fntFooter.Location = new System.Drawing.Point(16, 174);
			this.fntFooter.Margin = new System.Windows.Forms.Padding(5);
			this.fntFooter.Name = "fntFooter";
			this.fntFooter.ShowColor = true;
			this.fntFooter.ShowEffects = true;
			this.fntFooter.Size = new System.Drawing.Size(301, 30);
			this.fntFooter.TabIndex = 7;
			// 
			// fntHeader
			// 
			this.fntHeader.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.fntHeader.Location = new System.Drawing.Point(16, 34);
			this.fntHeader.Margin = new System.Windows.Forms.Padding(5);
			this.fntHeader.Name = "fntHeader";
			this.fntHeader.ShowColor = true;
			this.fntHeader.ShowEffects = true;
			this.fntHeader.Size = new System.Drawing.Size(301, 30);
			this.fntHeader.TabIndex = 1;
			// 
			// chkReverseHeaders
			// 
			this.chkReverseHeaders.AutoSize = true;
			this.chkReverseHeaders.Location = new System.Drawing.Point(16, 330);
			this.chkReverseHeaders.Margin = new System.Windows.Forms.Padding(4);
			this.chkReverseHeaders.Name = "chkReverseHeaders";
			this.chkReverseHeaders.Size = new System.Drawing.Size(170, 21);
			this.chkReverseHeaders.TabIndex = 12;
			this.chkReverseHeaders.Text = "Reverse on even pages";
			this.chkReverseHeaders.UseVisualStyleBackColor = true;
			// 
			// txtFooterRight
			// 
			this.txtFooterRight.Location = new System.Drawing.Point(379, 208);
			this.txtFooterRight.Margin = new System.Windows.Forms.Padding(4);
			this.txtFooterRight.Multiline = true;
			this.txtFooterRight.Name = "txtFooterRight";
			this.txtFooterRight.Size = new System.Drawing.Size(178, 70);
			this.txtFooterRight.TabIndex = 11;
			this.txtFooterRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtFooterRight.Leave += new System.EventHandler(this.txt_FocusChanged);
			this.txtFooterRight.Enter += new System.EventHandler(this.txt_FocusChanged);
			// 
			// txtFooterCenter
			// 
			this.txtFooterCenter.Location = new System.Drawing.Point(198, 208);
			this.txtFooterCenter.Margin = new System.Windows.Forms.Padding(4);
			this.txtFooterCenter.Multiline = true;
			this.txtFooterCenter.Name = "txtFooterCenter";
			this.txtFooterCenter.Size = new System.Drawing.Size(178, 70);
			this.txtFooterCenter.TabIndex = 10;
			this.txtFooterCenter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtFooterCenter.Leave += new System.EventHandler(this.txt_FocusChanged);
			this.txtFooterCenter.Enter += new System.EventHandler(this.txt_FocusChanged);
			// 
			// txtFooterLeft
			// 
			this.txtFooterLeft.Location = new System.Drawing.Point(16, 208);
			this.txtFooterLeft.Margin = new System.Windows.Forms.Padding(4);
			this.txtFooterLeft.Multiline = true;
			this.txtFooterLeft.Name = "txtFooterLeft";
			this.txtFooterLeft.Size = new System.Drawing.Size(178, 70);
			this.txtFooterLeft.TabIndex = 9;
			this.txtFooterLeft.Leave += new System.EventHandler(this.txt_FocusChanged);
			this.txtFooterLeft.Enter += new System.EventHandler(this.txt_FocusChanged);
			// 
			// txtHeaderRight
			// 
			this.txtHeaderRight.Location = new System.Drawing.Point(379, 68);
			this.txtHeaderRight.Margin = new System.Windows.Forms.Padding(4);
			this.txtHeaderRight.Multiline = true;
			this.txtHeaderRight.Name = "txtHeaderRight";
			this.txtHeaderRight.Size = new System.Drawing.Size(178, 70);
			this.txtHeaderRight.TabIndex = 5;
			this.txtHeaderRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtHeaderRight.Leave += new System.EventHandler(this.txt_FocusChanged);
			this.txtHeaderRight.Enter += new System.EventHandler(this.txt_FocusChanged);
			// 
			// txtHeaderCenter
			// 
			this.txtHeaderCenter.Location = new System.Drawing.Point(198, 68);
			this.txtHeaderCenter.Margin = new System.Windows.Forms.Padding(4);
			this.txtHeaderCenter.Multiline = true;
			this.txtHeaderCenter.Name = "txtHeaderCenter";
			this.txtHeaderCenter.Size = new System.Drawing.Size(178, 70);
			this.txtHeaderCenter.TabIndex = 4;
			this.txtHeaderCenter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtHeaderCenter.Leave += new System.EventHandler(this.txt_FocusChanged);
			this.txtHeaderCenter.Enter += new System.EventHandler(this.txt_FocusChanged);
			// 
			// txtHeaderLeft
			// 
			this.txtHeaderLeft.Location = new System.Drawing.Point(16, 68);
			this.txtHeaderLeft.Margin = new System.Windows.Forms.Padding(4);
			this.txtHeaderLeft.Multiline = true;
			this.txtHeaderLeft.Name = "txtHeaderLeft";
			this.txtHeaderLeft.Size = new System.Drawing.Size(178, 70);
			this.txtHeaderLeft.TabIndex = 3;
			this.txtHeaderLeft.Leave += new System.EventHandler(this.txt_FocusChanged);
			this.txtHeaderLeft.Enter += new System.EventHandler(this.txt_FocusChanged);
			// 
			// lblFooter
			// 
			this.lblFooter.AutoSize = true;
			this.lblFooter.Location = new System.Drawing.Point(12, 154);
			this.lblFooter.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblFooter.Name = "lblFooter";
			this.lblFooter.Size = new System.Drawing.Size(53, 17);
			this.lblFooter.TabIndex = 6;
			this.lblFooter.Text = "Footer:";
			// 
			// lblHeader
			// 
			this.lblHeader.AutoSize = true;
			this.lblHeader.Location = new System.Drawing.Point(12, 14);
			this.lblHeader.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new System.Drawing.Size(56, 17);
			this.lblHeader.TabIndex = 0;
			this.lblHeader.Text = "Header:";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(332, 462);
			this.btnOk.Margin = new System.Windows.Forms.Padding(4);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 25);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(484, 462);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(20, 15);
			this.lblName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(81, 17);
			this.lblName.TabIndex = 4;
			this.lblName.Text = "Style name:";
			// 
			// PrintStyleOptionsForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(608, 505);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.txtStyleDescription);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintStyleOptionsForm";
			this.ShowIcon = false;
			this.Text = "Page Setup: ";
			this.tabControl.ResumeLayout(false);
			this.pageFormat.ResumeLayout(false);
			this.pageFormat.PerformLayout();
			this.grpFonts.ResumeLayout(false);
			this.grpFonts.PerformLayout();
			this.grpPreview.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.imPreview)).EndInit();
			this.pageColontitles.ResumeLayout(false);
			this.pageColontitles.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region ** ComboBoxItem
		/// <summary>
		/// Pairs a raw list item (Key, written to the tag on OK) with its localized text (Value,
		/// shown through DisplayMember).
		/// </summary>
		private struct ComboBoxItem
		{
			private object _key;
			private string _value;

			public ComboBoxItem(object key, string value)
			{
				_key = key;
				_value = value;
			}

			public object Key
			{
				get { return _key; }
			}
			public string Value
			{
				get { return _value; }
			}
		}
		#endregion
	}
}
