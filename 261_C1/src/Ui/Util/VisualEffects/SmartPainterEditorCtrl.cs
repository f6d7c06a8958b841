/*
 * Edits the visual effect settings of a ColorHelper engine through a SmartPainter wrapper and
 * shows a live preview of them. The left side lists "Default" plus the engine's named elements
 * with enable check boxes, and a preview panel that draws either sample rectangles or a rotary
 * angle dial. The right side has three tabs: a gallery of EffectGroup presets,
 * hue/saturation/brightness track bars, and a property grid bound to the SmartPainter.
 * SmartPainterEngine must be assigned first, because it builds the SmartPainter and fills the
 * element list that every handler reads. Drawing and preset merging repeatedly save the engine's
 * values with GetValues, change them, and restore them with SetValues afterwards.
 */
namespace Ui.Util.VisualEffects
{
	#region Using Directives

	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;

	#endregion

	/// <summary>
	/// Most handlers dereference painterEngine and smartPainter directly, so the control expects
	/// SmartPainterEngine to be set before the user interacts with it.
	/// </summary>
	internal class SmartPainterEditorCtrl : UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Created in the constructor rather than in InitializeComponent, and placed below panel1
		/// at the left of the control.
		/// </summary>
		private CenteredPanel m_pnlPreview;
		private ColorHelper painterEngine;
		private SmartPainter smartPainter;
		/// <summary>
		/// Values of the selected element, or of its base preset for ".Text" elements. When not
		/// null, pnlPreview_Paint loads them into the engine for the duration of one paint.
		/// </summary>
		private float[] m_originalValues;
		/// <summary>
		/// Idle until a mouse down lands on the angle handle, then Dragging until the next mouse
		/// up.
		/// </summary>
		private DragState m_HitCode;
		/// <summary>
		/// True while code assigns cbCustom.Checked itself, so that cbCustom_CheckedChanged ignores
		/// that change.
		/// </summary>
		private bool m_isChange;

		/// <summary>
		/// Reads the property grid's selected object, which the SmartPainterEngine setter makes the
		/// same instance as smartPainter. It is null if the grid shows nothing or another type.
		/// </summary>
		internal SmartPainter SmartPainter
		{
			get
			{
				return propertyGrid1.SelectedObject as SmartPainter;
			}
		}
		/// <summary>
		/// Raised from DrawGradient with the selected element's name in Message. Handlers may fill
		/// SampleFont and SampleMessage to control the preview text.
		/// </summary>
		internal event SampleInfo SampleInfo;
		internal void RaiseSampleInfo(object sender, StatusInfoEventArgs e)
		{
			if (SampleInfo != null)
			{
				SampleInfo(sender, e);
			}
		}
		/// <summary>
		/// Raised at the end of an element selection change; the sender passed is the selected
		/// element's name string, not this control.
		/// </summary>
		internal event EventHandler ElementInfo;
		internal void RaiseElementInfo(object sender, EventArgs e)
		{
			if (ElementInfo != null)
			{
				ElementInfo(sender, e);
			}
		}
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.ListBox lbPresets;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TrackBar tbLightness;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.TrackBar tbSaturation;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.TrackBar tbHueShift;
		private System.Windows.Forms.CheckedListBox clbPresets;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox cbCustom;
		private System.Windows.Forms.Label lblBrightness;
		private System.Windows.Forms.Label lblHueShift;
		private System.Windows.Forms.Label lblSaturation;
		private ImageList imageList1;
		public SmartPainterEditorCtrl()
		{
			InitializeComponent();

			// Gallery items are only the indices 0..n-1 of EffectGroup.GetPresets();
			// lbPresets_DrawItem and lbPresets_SelectedIndexChanged use the index to fetch the
			// preset.
			for (int i = 0; i < EffectGroup.GetPresets().Length; i++)
			{
				lbPresets.Items.Add(i);
			}

			m_pnlPreview = new CenteredPanel();
			m_pnlPreview.Paint += new PaintEventHandler(pnlPreview_Paint);
			m_pnlPreview.BackColor = SystemColors.Window;
			m_pnlPreview.BorderStyle = BorderStyle.FixedSingle;
			m_pnlPreview.Location = new System.Drawing.Point(0, 148);
			m_pnlPreview.Name = "pnlPreview";
			m_pnlPreview.Size = new System.Drawing.Size(190, 190);
			m_pnlPreview.TabIndex = 0;
			m_pnlPreview.MouseUp += new MouseEventHandler(OnMouseUp);
			// Double-clicking the preview copies the engine's clipboard representation of its
			// settings.
			m_pnlPreview.DoubleClick += new EventHandler(copyContextItem_Click);
			m_pnlPreview.MouseMove += new MouseEventHandler(OnMouseMove);
			m_pnlPreview.MouseDown += new MouseEventHandler(OnMouseDown);
			Controls.Add(m_pnlPreview);


			// Overrides the HelpVisible = false set in InitializeComponent.
			propertyGrid1.HelpVisible = true;
			// tabControl1_SelectedIndexChanged compares the selected tab's text with the localized
			// "Presets" string, so this page's text must come from the same key.
			tabPage2.Text = C1.Util.Localization.LocalizationStrings.GetString("Colors");
			tabPage5.Text = C1.Util.Localization.LocalizationStrings.GetString("Presets");
			tabPage3.Text = C1.Util.Localization.LocalizationStrings.GetString("Parameters");
			lblHueShift.Text = C1.Util.Localization.LocalizationStrings.GetString("HueShift");
			lblSaturation.Text = C1.Util.Localization.LocalizationStrings.GetString("Saturation");
			lblBrightness.Text = C1.Util.Localization.LocalizationStrings.GetString("Brightness");
			cbCustom.Text = C1.Util.Localization.LocalizationStrings.GetString("Custom settings");
			label2.Text = C1.Util.Localization.LocalizationStrings.GetString("Available elements:");
			label1.Text = C1.Util.Localization.LocalizationStrings.GetString("Default settings is used for data elements.");

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Tab order is Presets (index 0), Colors (1), Parameters (2); pnlPreview_Paint and
		/// tabControl1_DrawItem select by these indices. Hue ranges 0..359, saturation and
		/// brightness -100..100.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SmartPainterEditorCtrl));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.lbPresets = new System.Windows.Forms.ListBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.panel4 = new System.Windows.Forms.Panel();
			this.tbHueShift = new System.Windows.Forms.TrackBar();
			this.lblHueShift = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.tbSaturation = new System.Windows.Forms.TrackBar();
			this.lblSaturation = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tbLightness = new System.Windows.Forms.TrackBar();
			this.lblBrightness = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cbCustom = new System.Windows.Forms.CheckBox();
			this.clbPresets = new System.Windows.Forms.CheckedListBox();
			this.tabControl1.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.panel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbHueShift)).BeginInit();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbSaturation)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbLightness)).BeginInit();
			this.tabPage3.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			//
			// tabControl1
			//
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
			this.tabControl1.ImageList = this.imageList1;
			this.tabControl1.Location = new System.Drawing.Point(192, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(240, 338);
			this.tabControl1.TabIndex = 2;
			this.tabControl1.DrawItem += new DrawItemEventHandler(tabControl1_DrawItem);
			this.tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);
			//
			// tabPage5
			//
			this.tabPage5.Controls.Add(this.lbPresets);
			this.tabPage5.ImageIndex = 0;
			this.tabPage5.Location = new System.Drawing.Point(4, 23);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Size = new System.Drawing.Size(216, 311);
			this.tabPage5.TabIndex = 4;
			this.tabPage5.Text = "Presets";
			//
			// lbPresets
			//
			this.lbPresets.BackColor = System.Drawing.Color.FloralWhite;
			this.lbPresets.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbPresets.ColumnWidth = 42;
			this.lbPresets.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbPresets.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbPresets.HorizontalScrollbar = true;
			this.lbPresets.IntegralHeight = false;
			this.lbPresets.ItemHeight = 42;
			this.lbPresets.MultiColumn = true;
			this.lbPresets.Name = "lbPresets";
			this.lbPresets.ScrollAlwaysVisible = true;
			this.lbPresets.Size = new System.Drawing.Size(216, 311);
			this.lbPresets.TabIndex = 0;
			this.lbPresets.DrawItem += new DrawItemEventHandler(lbPresets_DrawItem);
			this.lbPresets.SelectedIndexChanged += new EventHandler(lbPresets_SelectedIndexChanged);
			//
			// tabPage2
			//
			this.tabPage2.Controls.Add(this.panel4);
			this.tabPage2.Controls.Add(this.panel3);
			this.tabPage2.Controls.Add(this.panel2);
			this.tabPage2.ImageIndex = 1;
			this.tabPage2.Location = new System.Drawing.Point(4, 23);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(216, 317);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Colors";
			//
			// panel4
			//
			this.panel4.Controls.Add(this.tbHueShift);
			this.panel4.Controls.Add(this.lblHueShift);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel4.DockPadding.All = 5;
			this.panel4.Location = new System.Drawing.Point(0, 120);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(216, 60);
			this.panel4.TabIndex = 9;
			this.panel4.Paint += new PaintEventHandler(panel_Paint);
			//
			// tbHueShift
			//
			this.tbHueShift.AutoSize = false;
			this.tbHueShift.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbHueShift.Location = new System.Drawing.Point(5, 25);
			this.tbHueShift.Maximum = 359;
			this.tbHueShift.Name = "tbHueShift";
			this.tbHueShift.Size = new System.Drawing.Size(206, 30);
			this.tbHueShift.TabIndex = 7;
			this.tbHueShift.TickFrequency = 30;
			this.tbHueShift.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.tbHueShift.Scroll += new EventHandler(tbHueShift_Scroll);
			//
			// lblHueShift
			//
			this.lblHueShift.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblHueShift.Location = new System.Drawing.Point(5, 5);
			this.lblHueShift.Name = "lblHueShift";
			this.lblHueShift.Size = new System.Drawing.Size(206, 20);
			this.lblHueShift.TabIndex = 6;
			this.lblHueShift.Text = "HueShift";
			this.lblHueShift.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblHueShift.Paint += new PaintEventHandler(lblHueShift_Paint);
			//
			// panel3
			//
			this.panel3.Controls.Add(this.tbSaturation);
			this.panel3.Controls.Add(this.lblSaturation);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.DockPadding.All = 5;
			this.panel3.Location = new System.Drawing.Point(0, 60);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(216, 60);
			this.panel3.TabIndex = 8;
			this.panel3.Paint += new PaintEventHandler(panel_Paint);
			//
			// tbSaturation
			//
			this.tbSaturation.AutoSize = false;
			this.tbSaturation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbSaturation.Location = new System.Drawing.Point(5, 25);
			this.tbSaturation.Maximum = 100;
			this.tbSaturation.Minimum = -100;
			this.tbSaturation.Name = "tbSaturation";
			this.tbSaturation.Size = new System.Drawing.Size(206, 30);
			this.tbSaturation.TabIndex = 5;
			this.tbSaturation.TickFrequency = 20;
			this.tbSaturation.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.tbSaturation.Scroll += new EventHandler(tbSaturation_Scroll);
			//
			// lblSaturation
			//
			this.lblSaturation.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSaturation.Location = new System.Drawing.Point(5, 5);
			this.lblSaturation.Name = "lblSaturation";
			this.lblSaturation.Size = new System.Drawing.Size(206, 20);
			this.lblSaturation.TabIndex = 4;
			this.lblSaturation.Text = "Saturation";
			this.lblSaturation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblSaturation.Paint += new PaintEventHandler(lblSaturation_Paint);
			//
			// panel2
			//
			this.panel2.Controls.Add(this.tbLightness);
			this.panel2.Controls.Add(this.lblBrightness);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.DockPadding.All = 5;
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(216, 60);
			this.panel2.TabIndex = 7;
			this.panel2.Paint += new PaintEventHandler(panel_Paint);
			//
			// tbLightness
			//
			this.tbLightness.AutoSize = false;
			this.tbLightness.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbLightness.Location = new System.Drawing.Point(5, 25);
			this.tbLightness.Maximum = 100;
			this.tbLightness.Minimum = -100;
			this.tbLightness.Name = "tbLightness";
			this.tbLightness.Size = new System.Drawing.Size(206, 30);
			this.tbLightness.TabIndex = 3;
			this.tbLightness.TickFrequency = 20;
			this.tbLightness.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.tbLightness.Scroll += new EventHandler(tbBrightness_Scroll);
			//
			// lblBrightness
			//
			this.lblBrightness.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblBrightness.Location = new System.Drawing.Point(5, 5);
			this.lblBrightness.Name = "lblBrightness";
			this.lblBrightness.Size = new System.Drawing.Size(206, 20);
			this.lblBrightness.TabIndex = 2;
			this.lblBrightness.Text = "Brightness";
			this.lblBrightness.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblBrightness.Paint += new PaintEventHandler(lblBrightness_Paint);
			//
			// tabPage3
			//
			this.tabPage3.Controls.Add(this.propertyGrid1);
			this.tabPage3.ImageIndex = 2;
			this.tabPage3.Location = new System.Drawing.Point(4, 23);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(216, 317);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Parameters";
			//
			// propertyGrid1
			//
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.Font = new Font("Tahoma", 8.25F);
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.Color.Bisque;
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(216, 317);
			this.propertyGrid1.TabIndex = 4;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.Color.FloralWhite;
			this.propertyGrid1.ViewForeColor = System.Drawing.Color.Navy;
			this.propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid1_PropertyValueChanged);
			//
			// imageList1
			//
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			//
			// panel1
			//
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.cbCustom);
			this.panel1.Controls.Add(this.clbPresets);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(190, 144);
			this.panel1.TabIndex = 5;
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 16);
			this.label2.TabIndex = 8;
			this.label2.Text = "Available elements:";
			//
			// label1
			//
			this.label1.BackColor = System.Drawing.Color.FloralWhite;
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(8, 104);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(172, 32);
			this.label1.TabIndex = 7;
			this.label1.Text = "Default settings is used for data elements.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// cbCustom
			//
			this.cbCustom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbCustom.Location = new System.Drawing.Point(12, 88);
			this.cbCustom.Name = "cbCustom";
			this.cbCustom.Size = new System.Drawing.Size(176, 16);
			this.cbCustom.TabIndex = 6;
			this.cbCustom.Text = "Custom settings";
			this.cbCustom.CheckedChanged += new EventHandler(cbCustom_CheckedChanged);
			//
			// clbPresets
			//
			this.clbPresets.Location = new System.Drawing.Point(8, 24);
			this.clbPresets.Name = "clbPresets";
			this.clbPresets.Size = new System.Drawing.Size(172, 64);
			this.clbPresets.Sorted = false;
			this.clbPresets.TabIndex = 5;
			this.clbPresets.SelectedIndexChanged += new EventHandler(clbPresets_SelectedIndexChanged);
			this.clbPresets.ItemCheck += new ItemCheckEventHandler(clbPresets_ItemCheck);
			//
			// SmartPainterEditorCtrl
			//
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tabControl1);
			this.Name = "SmartPainterEditorCtrl";
			this.Size = new System.Drawing.Size(432, 338);
			this.tabControl1.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbHueShift)).EndInit();
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbSaturation)).EndInit();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbLightness)).EndInit();
			this.tabPage3.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Bounds of the angle handle from the last DrawGradient. It stays empty until a dial has
		/// been drawn, so OnMouseDown cannot start a drag before that.
		/// </summary>
		private RectangleF m_rectAngle = RectangleF.Empty;
		/// <summary>
		/// Dial center from the last DrawGradient, used by OnMouseMove to turn the cursor position
		/// into an angle.
		/// </summary>
		private PointF m_center = PointF.Empty;
		/// <summary>
		/// Four colors by default, which DrawSamples lays out as a 2x2 grid.
		/// </summary>
		private Color[] sampleColors = new Color[] { Color.Red, Color.Green, Color.Blue, Color.Gray };

		/// <summary>
		/// A null or empty array makes DrawSamples draw nothing.
		/// </summary>
		public Color[] SampleColors
		{
			get
			{
				return sampleColors;
			}
			set
			{
				sampleColors = value;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal ColorHelper SmartPainterEngine
		{
			get { return painterEngine; }
			// Acts only when a different engine is assigned. Null clears painterEngine but leaves
			// the old SmartPainter, grid and lists in place. The SmartPainter's hue, brightness
			// and saturation must lie within the track bar ranges, or assigning Value throws.
			set
			{
				if (painterEngine != value)
				{
					painterEngine = null;
					if (value != null)
					{
						painterEngine = value;
						smartPainter = new SmartPainter(painterEngine);
						smartPainter.Changed +=new EventHandler(OnSmartPainterChanged);
						// Must precede the selection at the end of this block, because
						// clbPresets_SelectedIndexChanged sets PresetName through the grid's
						// selected object.
						propertyGrid1.SelectedObject = smartPainter;
						tbHueShift.Value = smartPainter.HueShift;
						tbLightness.Value = smartPainter.Brightness;
						tbSaturation.Value = smartPainter.Saturation;
						clbPresets.Items.Clear();
						clbPresets.Items.Add("Default");
						// Row 0 mirrors the engine's global flag. SetItemChecked raises ItemCheck,
						// so clbPresets_ItemCheck writes the same value back.
						clbPresets.SetItemChecked(0, SmartPainterEngine.GetUseSmartPainter());
						string[] names = painterEngine.GetPresetNames();
						if (names != null)
						{
							for (int i = 0; i < names.Length; ++i)
							{
								// Each named element gets a row whose check state comes from its
								// preset's enabled flag.
								int index = clbPresets.Items.Add(names[i]);
								EffectGroup settings = painterEngine.GetPresetByName(names[i]);
								clbPresets.SetItemChecked(index, settings.IsEnabled());
							}
						}
						// Selecting row 0 runs clbPresets_SelectedIndexChanged, which clears
						// m_originalValues and syncs the track bars. RefreshPreset then picks the
						// nearest gallery entry.
						clbPresets.SelectedIndex = 0;
						RefreshPreset();
						UpdateLabels();
					}
				}
			}
		}
		/// <summary>
		/// Each label reads "&lt;localized name&gt;: &lt;value&gt;". For example, hue at 120 gives
		/// the localized "HueShift" followed by ": 120".
		/// </summary>
		private void UpdateLabels()
		{
			lblHueShift.Text = string.Format(
				C1.Util.Localization.LocalizationStrings.GetString("HueShift")
				+ ": {0}", tbHueShift.Value);
			lblSaturation.Text = string.Format(
				C1.Util.Localization.LocalizationStrings.GetString("Saturation")
				+ ": {0}", tbSaturation.Value);
			lblBrightness.Text = string.Format(
				C1.Util.Localization.LocalizationStrings.GetString("Brightness")
				+ ": {0}", tbLightness.Value);
		}
		/// <summary>
		/// SmartPainter edits redraw the preview and are committed to the engine with Confirm.
		/// </summary>
		private void OnSmartPainterChanged(object sender, EventArgs e)
		{
			m_pnlPreview.Invalidate();
			SmartPainterEngine.Confirm();
		}
		/// <summary>
		/// True for row 0, for no selection (-1), or for a name the engine cannot resolve. It is
		/// false only when a named element's preset is found.
		/// </summary>
		private bool IsDefaultPreset
		{
			get
			{
				if (clbPresets.SelectedIndex > 0
					&& painterEngine.GetPresetByName((string)clbPresets.SelectedItem) != null)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}
		private void pnlPreview_Paint(object sender, PaintEventArgs e)
		{
			//
			// Draw main preview
			//
			if (painterEngine != null)
			{
				// The engine's live values are saved before the selected element's values are
				// swapped in, so painting leaves the engine unchanged.
				float[] originalPresetValues = null;
				if (m_originalValues != null)
				{
					originalPresetValues = painterEngine.GetValues();
					painterEngine.SetValues(m_originalValues);
				}

				// A named element always shows the dial. "Default" shows color samples on the
				// Presets and Colors tabs and the dial on the Parameters tab.
				if (!IsDefaultPreset)
				{
					DrawGradient(e.Graphics);
				}
				else
				{
					switch (tabControl1.SelectedIndex)
					{
						case 0:
						case 1:
							DrawSamples(e.Graphics);
							break;
						default:
							DrawGradient(e.Graphics);
							break;
					}
				}

				if (originalPresetValues != null)
				{
					painterEngine.SetValues(originalPresetValues);
				}
			}
		}
		/// <summary>
		/// The dial is inset 5 px inside the panel, with radius half its width. The handle sits at
		/// the center minus radius*(cos, sin) of the angle, so 0° puts it at the left edge and 90°
		/// at the top, since Y grows downward. For a 180 px circle at angle 0, it sits 90 px left
		/// of center.
		/// </summary>
		private void DrawGradient(Graphics g)
		{
			// Render rotary control
			// Left/Right is 0/180 angle in graphics coordinates
			// for .NET Top/Bottom is 0/180 angle
			g.SmoothingMode = SmoothingMode.HighQuality;
			RectangleF rectOuter = m_pnlPreview.ClientRectangle;
			rectOuter.Inflate(-5, -5);
			g.DrawEllipse(SystemPens.ControlText, rectOuter);
			float radius = rectOuter.Width * 0.5f;
			float cx = rectOuter.X + radius;
			float cy = rectOuter.Y + radius;
			m_center = new PointF(cx, cy);

			double angleRad = (double)(smartPainter.Angle) * Math.PI / 180.0d;
			float ptx = cx - (float)((double)(radius) * Math.Cos(angleRad));
			float pty = cy - (float)((double)(radius) * Math.Sin(angleRad));

			// A 10x10 handle centered on the rim point, kept for hit testing in OnMouseDown.
			m_rectAngle = new RectangleF(ptx - 5f, pty - 5f, 10f, 10f);
			g.FillEllipse(Brushes.Yellow, m_rectAngle);
			g.DrawEllipse(SystemPens.ControlText, m_rectAngle);

			// A further 30 px inset per side, used as the text area and for the arrow length.
			RectangleF rectInner = (RectangleF)rectOuter;
			rectInner.Inflate(-30f, -30f);

			StatusInfoEventArgs ea = new StatusInfoEventArgs();
			ea.Message = (string)clbPresets.SelectedItem;
			RaiseSampleInfo(this, ea);

			// With a sample font, text is sized at 20% of the dial height (180 px gives 36) and
			// drawn over the whole outer rectangle. Otherwise the plain overload draws into the
			// inner rectangle.
			if (ea.SampleFont != null)
			{
				using (Font baseFont
					= new Font(ea.SampleFont.FontFamily, 0.20f * rectOuter.Height, ea.SampleFont.Style))
				{
					painterEngine.DrawString(g, "text", baseFont, ea.SampleMessage,
						(RectangleF)rectOuter);
				}
			}
			else
			{
				painterEngine.DrawString(g, ea.SampleMessage, rectInner);
			}

			// The arrow starts 0.7 of the inner width from the center on the handle's side and
			// points at the center. An inner width of 120 gives an 84 px arrow.
			float hyp = rectInner.Width * 0.7f;
			float dx = (float)((double)(hyp) * Math.Cos(angleRad));
			float dy = (float)((double)(hyp) * Math.Sin(angleRad));
			float x1 = cx - dx;
			float x2 = cx;
			float y1 = cy - dy;
			float y2 = cy;
			using (Pen pen = new Pen(Color.Black, 2.0f))
			{
				using (AdjustableArrowCap cap = new AdjustableArrowCap(5.0f, 5.0f, false))
				{
					pen.CustomEndCap = cap;
					g.DrawLine(pen, x1, y1, x2, y2);
				}
			}
		}
		/// <summary>
		/// Grid size depends on the color count: 2x2 for 1–4, 3x3 for 5–9, 4x4 for 10 or more.
		/// Colors past the sixteenth are not drawn.
		/// </summary>
		private void DrawSamples(Graphics g)
		{
			if (sampleColors == null || sampleColors.Length == 0)
			{
				return;
			}

			int samplesPerRow = 2; // 4
			int samplesPerCol = 2;
			if (sampleColors.Length >= 5 && sampleColors.Length <= 9)
			{
				samplesPerRow = 3; // 9
				samplesPerCol = 3;
			}
			else if (sampleColors.Length >= 10)
			{
				samplesPerRow = 4; // 16
				samplesPerCol = 4;
			}
			RectangleF rect = (RectangleF)m_pnlPreview.ClientRectangle;
			const float offset = 0.1f;

			// Cells divide the panel by n + 0.2. Each shape starts 0.2 of a cell in and is 0.8 of
			// a cell wide. For a 188 px width with n = 2, cells are about 85.5 px and shapes about
			// 68.4 px wide, starting 17.1 px in.
			float sw = rect.Width / (float)(samplesPerRow + 2f * offset);
			float sh = rect.Height / (float)(samplesPerCol + 2f * offset);
			for (int y = 0; y < samplesPerCol; ++y)
			{
				for (int x = 0; x < samplesPerRow; ++x)
				{
					int idx = y * samplesPerRow + x;
					if (idx < sampleColors.Length)
					{
						float px = rect.X + x * sw + 2f * sw * offset;
						float py = rect.Y + y * sh + 2f * sh * offset;
						RectangleF rectPolyShape = new RectangleF(px, py,
							sw * (1.0f - 2f * offset), sh * (1f - 2f * offset));

						painterEngine.DrawRectangle(g, sampleColors[idx], rectPolyShape,
							3f, 1f, false);
					} // if
				}  // for
			} // for
		}
		/// <summary>
		/// A drag starts only from Idle and only when the press falls inside the handle drawn by
		/// the last DrawGradient.
		/// </summary>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (m_HitCode != DragState.Idle)
			{
				return;
			}

			//
			// Test Angle rectangle first
			//
			if (m_rectAngle.Contains(e.X, e.Y))
			{
				m_HitCode = DragState.Dragging;
			}
		}
		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (m_HitCode == DragState.Dragging)
			{
				// Atan2 of (center - cursor) uses the same convention as DrawGradient, so the
				// handle follows the cursor. A cursor directly left of center gives 0°, directly
				// above gives 90°, and results range from -180 to 180.
				double angle = Math.Atan2(m_center.Y - e.Y, m_center.X - e.X)
					* 180.0d / Math.PI;
				// Moves smaller than one degree are ignored, which limits how often Angle is
				// reassigned while dragging.
				if (Math.Abs(angle - smartPainter.Angle) >= 1.0d)
				{
					smartPainter.Angle = (float)angle;
				}
			}
		}
		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			// Any mouse up ends a drag. The gallery is then resynced, because a new angle changes
			// the engine values that SelectPreset matches against.
			m_HitCode = DragState.Idle;
			RefreshPreset();
		}
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated (e);
			// Invalidating the control also repaints the separately added preview panel.
			m_pnlPreview.Invalidate();
		}
		private void tbBrightness_Scroll(object sender, EventArgs e)
		{
			// The label updates even before an engine is set; only the SmartPainter write and the
			// repaint need one.
			if (smartPainter != null)
			{
				smartPainter.Brightness = tbLightness.Value;
				m_pnlPreview.Invalidate();
			}
			lblBrightness.Text = string.Format(
				C1.Util.Localization.LocalizationStrings.GetString("Brightness")
				+ ": {0}", tbLightness.Value);
		}
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Which preview is drawn depends on the selected tab, so any tab change repaints.
			// Opening the Presets tab also resyncs the gallery selection.
			if (m_pnlPreview != null)
			{
				m_pnlPreview.Invalidate();
			}
			if (((TabControl)sender).SelectedTab.Text
				== C1.Util.Localization.LocalizationStrings.GetString("Presets"))
			{
				RefreshPreset();
			}
		}
		private void tbSaturation_Scroll(object sender, EventArgs e)
		{
			if (smartPainter != null)
			{
				smartPainter.Saturation = tbSaturation.Value;
				m_pnlPreview.Invalidate();
			}
			lblSaturation.Text = string.Format(
				C1.Util.Localization.LocalizationStrings.GetString("Saturation")
				+ ": {0}", tbSaturation.Value);
		}
		private void tbHueShift_Scroll(object sender, EventArgs e)
		{
			if (smartPainter != null)
			{
				smartPainter.HueShift = tbHueShift.Value;
				m_pnlPreview.Invalidate();
			}
			lblHueShift.Text = string.Format(
				C1.Util.Localization.LocalizationStrings.GetString("HueShift")
				+ ": {0}", tbHueShift.Value);
		}
		private void propertyGrid1_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			m_pnlPreview.Invalidate();
		}

		private void copyContextItem_Click(object sender, System.EventArgs e)
		{
			Clipboard.SetDataObject(painterEngine.ToClipboardFormat(), true);
		}
		private void lbPresets_DrawItem(object sender, DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			// The item's swatch is drawn through the engine with IsOptimized off. The engine's
			// values are saved, the gallery gradient is applied with flat shape and no shadow, and
			// then everything is restored.
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			RectangleF rect = (RectangleF)e.Bounds;
			// Two 3 px insets leave the swatch 6 px inside each edge, so a 42 px item gets a 30 px
			// swatch. A selected item shows a rounded outline in the selection color instead of
			// the filled background.
			rect.Inflate(-3, -3);
			if ((e.State & DrawItemState.Selected) > 0)
			{
				GraphicsPath path = RoundedRectPainter.CreateRoundedPath(rect, 3);
				Pen pen = new Pen(e.BackColor, 3);
				g.DrawPath(pen, path);
				pen.Dispose();
				path.Dispose();
			}
			else
			{
				e.DrawBackground();
			}
			rect.Inflate(-3, -3);
			if (e.Index >= 0)
			{
				painterEngine.IsOptimized = false;
				float[] origValues = painterEngine.GetValues();
				painterEngine.SetGradient(EffectGroup.GetPresets()[e.Index].GetValues());
				painterEngine.SetShape(0f);
				painterEngine.SetShadow(false);
				painterEngine.DrawRectangle(e.Graphics, Color.Red, rect, 3f);
				painterEngine.SetValues(origValues);
				painterEngine.IsOptimized = true;
			}
			g.SmoothingMode = smoothingMode;
		}
		private void lbPresets_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// If the selected element has its own values, they are loaded, overlaid with the
			// chosen gallery gradient, and written back with slot 9 set to 1 or 0 from the enabled
			// flag. The mix is also kept as m_originalValues and the engine is restored. Otherwise
			// the gradient goes straight into the engine's values. SelectPreset assigns
			// lbPresets.SelectedIndex, so this also runs after programmatic selection whenever the
			// index actually changes.
			if (lbPresets.SelectedIndex >= 0)
			{
				EffectGroup preset
					= painterEngine.GetPresetByName((string)clbPresets.SelectedItem);
				// A ".Text" element with no values of its own falls back to its base preset; for
				// example, "Bar.Text" resolves to "Bar". IndexOf > 0 excludes a name that starts
				// with ".Text".
				if (preset != null && (preset.GetValues() == null) && (preset.GetName().IndexOf(".Text") > 0))
				{
					string baseName = preset.GetName().Substring(0,
						preset.GetName().IndexOf(".Text"));
					preset = painterEngine.GetPresetByName(baseName);
				}
				if (preset != null && preset.GetValues() != null)
				{
					//
					// Get Original Values
					//
					float[] val = painterEngine.GetValues();
					//
					// Set Preset Values
					//
					painterEngine.SetValues(preset.GetValues());
					//
					// Preset Gradient
					//
					painterEngine.SetGradient(EffectGroup.GetPresets()[lbPresets.SelectedIndex].GetValues());
					//
					// Mixed Values
					//
					float[] mixed = painterEngine.GetValues();
					mixed[9] = (preset.IsEnabled()) ? 1 : 0;

					preset.SetValues(mixed);
					m_originalValues = mixed;

					//
					// Original Values
					//
					painterEngine.SetValues(val);
				}
				else
				{
					//
					// Original Preset
					//
					painterEngine.SetGradient(EffectGroup.GetPresets()[lbPresets.SelectedIndex].GetValues());
				}
				//
				// Update Preview
				//
				m_pnlPreview.Invalidate();

				painterEngine.Confirm();
			}
		}
		/// <summary>
		/// Draws two rounded swatches of twice the label height, gray at the left and white at the
		/// right. A 20 px label gives 40x20 boxes, inset to 36x16.
		/// </summary>
		private void lblBrightness_Paint(object sender,
			System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			SmoothingMode origSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rect = lblBrightness.ClientRectangle;
			Rectangle rectStart = new Rectangle(rect.Location,
				new Size(rect.Height * 2, rect.Height));
			rectStart.Inflate(-2, -2);
			GraphicsPath path = RoundedRectPainter.CreateRoundedPath(
				(RectangleF)rectStart, 3f);
			e.Graphics.FillPath(Brushes.Gray, path);
			e.Graphics.DrawPath(Pens.Black, path);
			path.Dispose();

			rectStart.X = rect.Right - 2 - rectStart.Width;
			path = RoundedRectPainter.CreateRoundedPath(
				(RectangleF)rectStart, 3f);
			e.Graphics.FillPath(Brushes.White, path);
			e.Graphics.DrawPath(Pens.Black, path);
			path.Dispose();

			g.SmoothingMode = origSmoothingMode;
		}
		/// <summary>
		/// Shared by the three slider panels to draw a rounded border 2 px inside each panel.
		/// </summary>
		private void panel_Paint(object sender, PaintEventArgs e)
		{
			Panel panel = sender as Panel;
			if (panel == null)
			{
				return;
			}
			Rectangle rect = panel.ClientRectangle;
			rect.Inflate(-2, -2);
			GraphicsPath path = RoundedRectPainter.CreateRoundedPath(
				(RectangleF)rect, 3f);
			e.Graphics.DrawPath(SystemPens.ControlDark, path);
			path.Dispose();
		}
		/// <summary>
		/// Left and right swatches show red, green and blue bands. The repeated positions (0.333,
		/// 0.333) make hard edges rather than blends. Only the left swatch's colors are passed
		/// through AdjustColor with -75 as the second argument.
		/// </summary>
		private void lblSaturation_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			SmoothingMode origSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rect = lblSaturation.ClientRectangle;
			Rectangle rectStart = new Rectangle(rect.Location,
				new Size(rect.Height * 2, rect.Height));
			rectStart.Inflate(-2, -2);
			LinearGradientBrush linGrBrush = new LinearGradientBrush(rectStart,
				Color.Red, Color.Blue, (float)0.0);

			ColorBlend cblend = new ColorBlend(6);
			cblend.Colors = new Color[]
				{
					Color.Red, Color.Red,
					Color.LimeGreen, Color.LimeGreen,
					Color.Blue, Color.Blue
				};
			for (int i = 0; i < cblend.Colors.Length; i++)
			{
				cblend.Colors[i] = ColorHelper.AdjustColor(cblend.Colors[i], 0, -75, 0);
			}
			cblend.Positions = new float[] { 0.0f, 0.333f, 0.333f, 0.667f, 0.667f, 1.0f };
			linGrBrush.InterpolationColors = cblend;
			linGrBrush.GammaCorrection = true;

			GraphicsPath path = RoundedRectPainter.CreateRoundedPath(
				(RectangleF)rectStart, 3f);
			e.Graphics.FillPath(linGrBrush, path);
			e.Graphics.DrawPath(Pens.White, path);
			path.Dispose();
			linGrBrush.Dispose();
			rectStart.X = rect.Right - 2 - rectStart.Width;
			linGrBrush = new LinearGradientBrush(rectStart,
				Color.Red, Color.Blue, (float)0.0);

			cblend = new ColorBlend(6);
			cblend.Colors = new Color[]
				{
					Color.Red, Color.Red,
					Color.LimeGreen, Color.LimeGreen,
					Color.Blue, Color.Blue
				};
			cblend.Positions = new float[] { 0.0f, 0.333f, 0.333f, 0.667f, 0.667f, 1.0f };
			linGrBrush.InterpolationColors = cblend;
			linGrBrush.GammaCorrection = true;

			path = RoundedRectPainter.CreateRoundedPath(
				(RectangleF)rectStart, 3f);
			e.Graphics.FillPath(linGrBrush, path);
			e.Graphics.DrawPath(Pens.White, path);
			path.Dispose();
			linGrBrush.Dispose();
			g.SmoothingMode = origSmoothingMode;
		}
		/// <summary>
		/// A single spectrum swatch at the left; unlike the other labels, no right-hand swatch is
		/// drawn.
		/// </summary>
		private void lblHueShift_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			SmoothingMode origSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rect = lblHueShift.ClientRectangle;
			Rectangle rectStart = new Rectangle(rect.Location,
				new Size(rect.Height * 2, rect.Height));
			rectStart.Inflate(-2, -2);
			LinearGradientBrush linGrBrush = new LinearGradientBrush(rectStart,
				Color.Violet, Color.Red, (float)0.0);

			ColorBlend cblend = new ColorBlend(7);
			cblend.Colors = new Color[]
				{
					Color.Violet, Color.Blue, Color.LightBlue, Color.Green,
					Color.Yellow, Color.Orange, Color.Red
				};
			cblend.Positions = new float[] { 0.0f, 0.1667f,
				0.3333f, 0.5f,
				0.6667f, 0.8333f, 1f };
			linGrBrush.InterpolationColors = cblend;
			linGrBrush.GammaCorrection = true;

			GraphicsPath path = RoundedRectPainter.CreateRoundedPath(
				(RectangleF)rectStart, 3f);
			g.FillPath(linGrBrush, path);
			g.DrawPath(Pens.White, path);
			path.Dispose();
			linGrBrush.Dispose();
			g.SmoothingMode = origSmoothingMode;
		}
		/// <summary>
		/// The tab bounds are split into a square icon as wide as the tab is high and a text area
		/// to its right. Text is bold only when the state equals Selected exactly.
		/// </summary>
		private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			RectangleF rect = (RectangleF)e.Bounds;
			rect.Inflate(-3, -3);
			RectangleF textRect = rect;
			rect.Width = rect.Height;
			textRect.X = rect.Right;
			textRect.Width = textRect.Width - rect.Width;

			using (Font font = new Font(e.Font,
				((e.State == DrawItemState.Selected) ? FontStyle.Bold : FontStyle.Regular)))
			{
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(tabControl1.TabPages[e.Index].Text, font,
					SystemBrushes.ControlText, textRect, sf);
			}

			// Index 2 draws a page icon with lines at one, two and three quarters of its height.
			// Other tabs draw four corner squares, each 40% of the icon size: reds for index 0,
			// and red, green, blue and gray for index 1.
			if (e.Index == 2)
			{
				// parameters
				rect.Inflate(-1, 0);
				GraphicsPath path = RoundedRectPainter.CreateRoundedPath(
					rect, 3f);
				e.Graphics.FillPath(Brushes.FloralWhite, path);
				e.Graphics.DrawPath(Pens.Black, path);
				e.Graphics.DrawLine(Pens.DarkBlue,
					rect.X + 2, rect.Y + 0.25f * rect.Height,
					rect.Right - 2, rect.Y + 0.25f * rect.Height);
				e.Graphics.DrawLine(Pens.DarkBlue,
					rect.X + 2, rect.Y + 0.50f * rect.Height,
					rect.Right - 2, rect.Y + 0.50f * rect.Height);
				e.Graphics.DrawLine(Pens.DarkBlue,
					rect.X + 2, rect.Y + 0.75f * rect.Height,
					rect.Right - 2, rect.Y + 0.75f * rect.Height);
				path.Dispose();
			}
			else
			{
				// Colors
				float polyWidth = rect.Width * 0.4f;
				Brush[] brushes = new Brush[] {
					Brushes.Red, Brushes.Maroon,
					Brushes.MistyRose, Brushes.DarkRed
				};
				if (e.Index == 1)
				{
					brushes = new Brush[] {
						Brushes.Red, Brushes.Green,
						Brushes.Blue, Brushes.LightGray
					};
				}
				GraphicsPath path = RoundedRectPainter.CreateRoundedPath(
					new RectangleF(rect.X, rect.Y, polyWidth, polyWidth), 2f);
				e.Graphics.FillPath(brushes[0], path);
				e.Graphics.DrawPath(Pens.Black, path);
				path.Dispose();

				path = RoundedRectPainter.CreateRoundedPath(
					new RectangleF(rect.Right - polyWidth, rect.Y,
					polyWidth, polyWidth), 2f);
				e.Graphics.FillPath(brushes[1], path);
				e.Graphics.DrawPath(Pens.Black, path);
				path.Dispose();

				path = RoundedRectPainter.CreateRoundedPath(
					new RectangleF(rect.Left, rect.Bottom - polyWidth,
					polyWidth, polyWidth), 2f);
				e.Graphics.FillPath(brushes[2], path);
				e.Graphics.DrawPath(Pens.Black, path);
				path.Dispose();

				path = RoundedRectPainter.CreateRoundedPath(
					new RectangleF(rect.Right - polyWidth, rect.Bottom - polyWidth,
					polyWidth, polyWidth), 2f);
				e.Graphics.FillPath(brushes[3], path);
				e.Graphics.DrawPath(Pens.Black, path);
				path.Dispose();
			}
			g.SmoothingMode = smoothingMode;
		}
		private void clbPresets_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// ItemCheck fires before the check changes, so NewValue holds the new state. Rows
			// above 0 toggle their preset's enabled flag and commit; row 0 toggles the engine's
			// global flag.
			if (e.Index > 0)
			{
				EffectGroup preset
					= painterEngine.GetPresetByName((string)clbPresets.Items[e.Index]);
				if (preset != null)
				{
					preset.SetEnabled(e.NewValue == CheckState.Checked);
					painterEngine.Confirm();
				}
			}
			else if (e.Index == 0)
			{
				this.SmartPainterEngine.SetUseSmartPainter(e.NewValue == CheckState.Checked);
			}
		}
		private void clbPresets_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The state is reset first so that an unresolved element falls back to the engine's
			// current values in SelectPreset.
			m_originalValues = null;

			this.SmartPainter.PresetName = null;
			if (clbPresets.SelectedIndex > 0)
			{
				EffectGroup preset
					= painterEngine.GetPresetByName((string)clbPresets.SelectedItem);
				
				if (preset != null)
				{
					m_originalValues = preset.GetValues();

					this.SmartPainter.PresetName = preset.GetName();

					// m_isChange makes cbCustom_CheckedChanged skip this assignment, which only
					// reflects whether the element already has custom values.
					m_isChange = true;
					cbCustom.Checked = (preset.GetValues() != null);
					m_isChange = false;
					cbCustom.Enabled = true;

					label1.Text = preset.GetDescription();

					// For a ".Text" element with no values, the preview and PresetName switch to
					// the base preset, and IsText is set.
					if ((preset.GetValues() == null)
						&& (preset.GetName().IndexOf(".Text") > 0))
					{
						string baseName = preset.GetName().Substring(0,
							preset.GetName().IndexOf(".Text"));
						preset = painterEngine.GetPresetByName(baseName);

						if (preset != null && preset.GetValues() != null)
						{
							m_originalValues = preset.GetValues();
							this.SmartPainter.PresetName = preset.GetName();
							this.SmartPainter.IsText = true;
						}
					}
				}
			}
			else if (clbPresets.SelectedIndex == 0)
			{
				// cbCustom_CheckedChanged acts only on rows above 0, so forcing the box here
				// changes no preset.
				cbCustom.Checked = true;
				cbCustom.Enabled = false;

				label1.Text = C1.Util.Localization.LocalizationStrings.GetString(
					"Default settings are used for data elements.");
			}
			// After the gallery is matched, the track bars are reloaded from the SmartPainter, and
			// labels, preview and grid are refreshed.
			SelectPreset(m_originalValues);
			tbHueShift.Value = smartPainter.HueShift;
			tbLightness.Value = smartPainter.Brightness;
			tbSaturation.Value = smartPainter.Saturation;
			UpdateLabels();
			m_pnlPreview.Invalidate();
			propertyGrid1.Refresh();

			// The element name string is passed as the sender.
			RaiseElementInfo((string)clbPresets.SelectedItem, System.EventArgs.Empty);
		}
		private void cbCustom_CheckedChanged(object sender, EventArgs e)
		{
			if (m_isChange)
			{
				return;
			}

			// Checking the box gives an element without values a copy of the engine's current
			// values, with slot 9 set from its enabled flag. Unchecking clears them, and for
			// ".Text" elements the base preset is then used for preview and PresetName if it has
			// values.
			if (clbPresets.SelectedIndex > 0)
			{
				EffectGroup preset
					= painterEngine.GetPresetByName((string)clbPresets.SelectedItem);
				if (preset != null)
				{
					if (cbCustom.Checked)
					{
						if (preset.GetValues() == null)
						{
							//
							// use default values from current gradient
							//
							float[] values = painterEngine.GetValues();
							values[9] = (preset.IsEnabled()) ? 1 : 0;
							preset.SetValues(values);
						}
					}
					else
					{
						preset.SetValues((float[])null);

						//
						// Text
						//
						if (preset.GetName().IndexOf(".Text") > 0)
						{
							string baseName = preset.GetName().Substring(0,
								preset.GetName().IndexOf(".Text"));
							EffectGroup basePreset
								= painterEngine.GetPresetByName(baseName);
							if (basePreset != null && basePreset.GetValues() != null)
							{
								preset = basePreset;
							}
						}
					}
					this.SmartPainter.PresetName = preset.GetName();
					m_originalValues = preset.GetValues();
					SelectPreset(m_originalValues);
					m_pnlPreview.Invalidate();
					painterEngine.Confirm();
				}
			}// if
		}
		/// <summary>
		/// Chooses the gallery entry nearest to the given values. With null, it uses the selected
		/// element's stored values, or the engine's current values when there are none. Assigning
		/// SelectedIndex can run lbPresets_SelectedIndexChanged.
		/// </summary>
		internal void SelectPreset(float[] values)
		{
			if (values == null)
			{
				EffectGroup preset
					= painterEngine.GetPresetByName((string)clbPresets.SelectedItem);
				values = (preset == null || preset.GetValues() == null)
					? painterEngine.GetCurrentValues()
					: preset.GetValues();
			}

			lbPresets.SelectedIndex
				= EffectGroup.FindNearest(values);
		}
		internal void RefreshPreset()
		{
			SelectPreset((float[])null);
		}
		/// <summary>
		/// Repeats the setter's list rebuild and track bar sync for the existing SmartPainter,
		/// without creating a new wrapper or subscription.
		/// </summary>
		internal void ReloadSettings()
		{
			tbHueShift.Value = smartPainter.HueShift;
			tbLightness.Value = smartPainter.Brightness;
			tbSaturation.Value = smartPainter.Saturation;
			UpdateLabels();

			clbPresets.Items.Clear();
			clbPresets.Items.Add("Default");
			clbPresets.SetItemChecked(0, SmartPainterEngine.GetUseSmartPainter());
			string[] names = painterEngine.GetPresetNames();
			if (names != null)
			{
				for (int i = 0; i < names.Length; ++i)
				{
					int index = clbPresets.Items.Add(names[i]);
					EffectGroup settings = painterEngine.GetPresetByName(names[i]);
					clbPresets.SetItemChecked(index, settings.IsEnabled());
				}
			}
			clbPresets.SelectedIndex = 0;
			RefreshPreset();
			propertyGrid1.Refresh();
			m_pnlPreview.Invalidate();
		}
		/// <summary>
		/// Only Idle and Dragging are assigned by the mouse handlers.
		/// </summary>
		private enum DragState
		{
			Idle,
			Dragging,
			Released
		}
	} // SmartPainterEditorCtrl
}
