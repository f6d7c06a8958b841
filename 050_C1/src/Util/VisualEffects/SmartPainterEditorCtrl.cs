/*
 * Provides a WinForms editor control for a SmartPainterEngine. It has a checked list of elements
 * (a "Default" row plus the engine's named presets), a tab control holding a preset thumbnail
 * gallery, hue/saturation/brightness trackbars and a PropertyGrid bound to a SmartPainter wrapper,
 * and a preview panel. Assigning SmartPainterEngine, or calling Reread, rebuilds the element list
 * and selects row 0, which raises clbPresets_SelectedIndexChanged to pick up that element's
 * parameter array in _parameters. The preview paint loads _parameters into the engine only while
 * drawing and then restores the engine's own array. Edits made through the trackbars, the grid or
 * the dragged angle marker are written to the SmartPainter, whose Changed event repaints the
 * preview and calls NotifyChanges.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Util.VisualEffects
{
	internal class SmartPainterEditorCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Drag state of the preview panel: mouse-down on the angle marker sets Angle, and mouse-up
		/// resets it to None.
		/// </summary>
		private enum Status { None, Angle, Focus };

		private Status _status;

		/// <summary>
		/// Hit rectangle of the yellow angle handle, rebuilt by each DrawLightPreview; while it is
		/// still Empty, Contains returns false, so no drag can start before a light preview has
		/// been drawn.
		/// </summary>
		RectangleF markerAngle = RectangleF.Empty;
		RectangleF markerFocus = RectangleF.Empty;
		/// <summary>
		/// Centre of the preview circle, stored by DrawLightPreview and used by mouse-move to turn
		/// the pointer position into an angle.
		/// </summary>
		PointF cp = PointF.Empty;
		PointF f1 = PointF.Empty, f2 = PointF.Empty;

		private MyPanel pnlPreview;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Label lblBrightness;
		private System.Windows.Forms.Label lblHueShift;
		private System.Windows.Forms.Label lblSaturation;
		private System.Windows.Forms.TabPage tabPage3;
		/// <summary>
		/// _l is the engine being edited; _sp wraps it for the property grid and the trackbars.
		/// </summary>
		private SmartPainterEngine _l;
		private SmartPainter _sp;
		/// <summary>
		/// Colours drawn as swatches in the colour preview; their count decides the grid size in
		/// DrawColorsPreview.
		/// </summary>
		private Color[] _sampleColors = new Color[] {Color.Red, Color.Green, Color.Blue, Color.Gray};
		/// <summary>
		/// Parameter array of the selected element when it has custom settings; null means the
		/// preview shows the engine's own values.
		/// </summary>
		private float[] _parameters;
		private PropertyGrid propertyGrid1;
		private TabPage tabPage5;
		private ListBox lbPresets;
		private Panel panel1;
		private ImageList imageList1;
		private Panel panel2;
		private TrackBar tbLightness;
		private Panel panel3;
		private TrackBar tbSaturation;
		private Panel panel4;
		private TrackBar tbHueShift;
		private CheckedListBox clbPresets;
		private Label label1;
		private Label label2;
		private CheckBox cbCustom;
		/// <summary>
		/// The setter does not repaint; the new colours appear on the next paint of the preview.
		/// </summary>
		public Color[] SampleColors { get { return _sampleColors; } set { _sampleColors = value; } }

		/// <summary>
		/// Raised while drawing the light preview so the host can supply the Font and Color used
		/// for the sample.
		/// </summary>
		internal event SampleInfoEventHandler SampleInfo;
		internal void OnSampleInfo(object sender, SampleInfoEventArgs e)
		{
			if (SampleInfo != null)
			{
				SampleInfo(sender, e);
			}
		}

		/// <summary>
		/// Raised after the element selection changes, with the selected element name passed as
		/// sender.
		/// </summary>
		internal event EventHandler ElementInfo;
		internal void OnElementInfo(object sender, EventArgs e)
		{
			if (ElementInfo != null)
			{
				ElementInfo(sender, e);
			}
		}

		/// <summary>
		/// Returns whatever the grid currently shows, cast with as, so it is null if the grid holds
		/// another type.
		/// </summary>
		internal SmartPainter SmartPainter
		{
			get
			{
				return propertyGrid1.SelectedObject as SmartPainter;
			}
		}

		/// <summary>
		/// Assigning the same instance does nothing. A different non-null engine gets a new
		/// SmartPainter, grid binding and trackbar values, and the element list is rebuilt.
		/// Assigning null clears _l but leaves _sp and the controls untouched. TrackBar.Value
		/// throws if a value falls outside the bar's range (0..359 for hue, -100..100 for the
		/// others).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal SmartPainterEngine SmartPainterEngine
		{
			get { return _l; }
			set
			{
				if (_l != value)
				{
					_l = null;
					if (value != null)
					{
						_l = value;
						_sp = new SmartPainter(_l);
						_sp.Changed += new EventHandler(sp_Changed);
						propertyGrid1.SelectedObject = _sp;
						tbHueShift.Value = _sp.HueShift;
						tbLightness.Value = _sp.Brightness;
						tbSaturation.Value = _sp.Saturation;
						// Row 0 is always "Default" and is checked from the engine's Enabled flag;
						// each later row is a named preset checked from its own Enabled flag.
						clbPresets.Items.Clear();
						clbPresets.Items.Add("Default");
						clbPresets.SetItemChecked(0, this.SmartPainterEngine.Enabled);
						string[] names = _l.GetPresetNames();
						if (names != null)
						{
							for (int i = 0; i < names.Length; i++)
							{
								int ix = clbPresets.Items.Add(names[i]);
								Preset p = _l.GetPreset(names[i]);
								clbPresets.SetItemChecked(ix, p.Enabled);
							}
						}
						// After Clear the selection is -1, so selecting 0 raises
						// clbPresets_SelectedIndexChanged, which loads the element's parameters
						// before the gallery and labels are synced.
						clbPresets.SelectedIndex = 0;
						SyncPresetIndex();
						SyncColorLabels();
					}
				}
			}
		}
		/// <summary>
		/// Builds each label as localized caption + ": " + value, for example a caption followed by
		/// ": -20" for a saturation of -20.
		/// </summary>
		private void SyncColorLabels()
		{
			lblHueShift.Text = String.Format(C1Localizer.GetString("HueShift") + ": {0}", tbHueShift.Value);
			lblSaturation.Text = String.Format(C1Localizer.GetString("Saturation") + ": {0}", tbSaturation.Value);
			lblBrightness.Text = String.Format(C1Localizer.GetString("Brightness") + ": {0}", tbLightness.Value);
		}

		private void sp_Changed(object sender, EventArgs e)
		{
			pnlPreview.Invalidate();
			this.SmartPainterEngine.NotifyChanges();
		}

		/// <summary>
		/// lbPresets items are plain indices into Preset.Presets, and lbPresets_DrawItem uses each
		/// index to draw its thumbnail. The preview panel is created here rather than in
		/// InitializeComponent, and placed at y 148, just below the 144-pixel element panel.
		/// </summary>
		public SmartPainterEditorCtrl()
		{
			InitializeComponent();
			for (int i = 0; i < Preset.Presets.Length; i++) 
				lbPresets.Items.Add(i);

			pnlPreview = new MyPanel();
			pnlPreview.Paint += new PaintEventHandler(pnlPreview_Paint);
			pnlPreview.BackColor = SystemColors.Window;
			pnlPreview.BorderStyle = BorderStyle.FixedSingle;
			pnlPreview.Location = new Point(0, 148);
			pnlPreview.Name = "pnlPreview";
			pnlPreview.Size = new System.Drawing.Size(190, 190);
			pnlPreview.TabIndex = 0;
			pnlPreview.MouseUp += new MouseEventHandler(pnlPreview_MouseUp);
			pnlPreview.DoubleClick += new EventHandler(pnlPreview_DoubleClick);
			pnlPreview.MouseMove += new MouseEventHandler(pnlPreview_MouseMove);
			pnlPreview.MouseDown += new MouseEventHandler(pnlPreview_MouseDown);
			this.Controls.Add(pnlPreview);

			// Runs after InitializeComponent, so it overrides the HelpVisible = false set there.
			this.propertyGrid1.HelpVisible = true;

			//
			// Localizing text strings required for UI
			//
			tabPage2.Text = C1Localizer.GetString("Colors");
			tabPage5.Text = C1Localizer.GetString("Presets");
			tabPage3.Text = C1Localizer.GetString("Parameters");
			lblHueShift.Text = C1Localizer.GetString("HueShift");
			lblSaturation.Text = C1Localizer.GetString("Saturation");
			lblBrightness.Text = C1Localizer.GetString("Brightness");
			cbCustom.Text = C1Localizer.GetString("Custom settings");
			label2.Text = C1Localizer.GetString("Available elements:");
			label1.Text = C1Localizer.GetString("Default settings is used for data elements.");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tabPage5,
            this.tabPage2,
            this.tabPage3});
			this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
			this.tabControl1.ImageList = this.imageList1;
			this.tabControl1.Location = new System.Drawing.Point(192, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(240, 338);
			this.tabControl1.TabIndex = 2;
			this.tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl1_DrawItem);
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lbPresets});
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
			this.lbPresets.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbPresets_DrawItem);
			this.lbPresets.SelectedIndexChanged += new System.EventHandler(this.lbPresets_SelectedIndexChanged);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panel4,
            this.panel3,
            this.panel2});
			this.tabPage2.ImageIndex = 1;
			this.tabPage2.Location = new System.Drawing.Point(4, 23);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(216, 317);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Colors";
			// 
			// panel4
			// 
			this.panel4.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tbHueShift,
            this.lblHueShift});
			this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel4.DockPadding.All = 5;
			this.panel4.Location = new System.Drawing.Point(0, 120);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(216, 60);
			this.panel4.TabIndex = 9;
			this.panel4.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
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
			this.tbHueShift.Scroll += new System.EventHandler(this.tbHueShift_Scroll);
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
			this.lblHueShift.Paint += new System.Windows.Forms.PaintEventHandler(this.lblHueShift_Paint);
			// 
			// panel3
			// 
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tbSaturation,
            this.lblSaturation});
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.DockPadding.All = 5;
			this.panel3.Location = new System.Drawing.Point(0, 60);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(216, 60);
			this.panel3.TabIndex = 8;
			this.panel3.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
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
			this.tbSaturation.Scroll += new System.EventHandler(this.tbSaturation_Scroll);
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
			this.lblSaturation.Paint += new System.Windows.Forms.PaintEventHandler(this.lblSaturation_Paint);
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tbLightness,
            this.lblBrightness});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.DockPadding.All = 5;
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(216, 60);
			this.panel2.TabIndex = 7;
			this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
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
			this.tbLightness.Scroll += new System.EventHandler(this.tbLightness_Scroll);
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
			this.lblBrightness.Paint += new System.Windows.Forms.PaintEventHandler(this.lblBrightness_Paint);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.propertyGrid1});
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
			this.propertyGrid1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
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
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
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
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label2,
            this.label1,
            this.cbCustom,
            this.clbPresets});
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
			this.cbCustom.CheckedChanged += new System.EventHandler(this.cbCustom_CheckedChanged);
			// 
			// clbPresets
			// 
			this.clbPresets.Location = new System.Drawing.Point(8, 24);
			this.clbPresets.Name = "clbPresets";
			this.clbPresets.Size = new System.Drawing.Size(172, 64);
			this.clbPresets.Sorted = false;
			this.clbPresets.TabIndex = 5;
			this.clbPresets.SelectedIndexChanged += new System.EventHandler(this.clbPresets_SelectedIndexChanged);
			this.clbPresets.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbPresets_ItemCheck);
			// 
			// SmartPainterEditorCtrl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panel1,
            this.tabControl1});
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
		#endregion

		/// <summary>
		/// True when "Default" is selected, when nothing is selected (-1), or when the selected
		/// name is not found by the engine.
		/// </summary>
		bool IsDefaultPreset
		{
			get
			{
				if (clbPresets.SelectedIndex > 0 && _l.GetPreset((string)clbPresets.SelectedItem) != null)
					return false;
				return true;
			}
		}
		/// <summary>
		/// When _parameters is set, the engine's array is saved, replaced for the draw, and
		/// restored afterwards, so previewing a custom element leaves the engine unchanged. A named
		/// element always gets the light preview; for Default, the Presets and Colors tabs (0 and
		/// 1) show colour swatches and the Parameters tab shows the light preview.
		/// </summary>
		void pnlPreview_Paint(object sender, PaintEventArgs e)
		{
			if (_l != null)
			{
				float[] pars = null;
				if (_parameters != null)
				{
					pars = _l.SaveToArray();
					_l.LoadFromArray(_parameters);
				}
				if (!IsDefaultPreset)
					this.DrawLightPreview(e.Graphics);
				else
				{
					int tab = tabControl1.SelectedIndex;
					switch (tab)
					{
						case 0:
						case 1:
							DrawColorsPreview(e.Graphics);
							break;
						default:
							DrawLightPreview(e.Graphics);
							break;
					}
				}

				if (pars != null)
					_l.LoadFromArray(pars);
			}
		}

		/// <summary>
		/// Draws the circle inset 5 pixels and places the angle handle on it at center minus radius
		/// times (cos, sin). For example, Angle 0 puts the handle at the left edge, and Angle 90
		/// puts it at the top, because screen y grows downward. Only the width sets the radius, so
		/// the panel is treated as square.
		/// </summary>
		private void DrawLightPreview(Graphics g)
		{
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			Rectangle r = pnlPreview.ClientRectangle;
			r.Inflate(-5, -5);
			g.DrawEllipse(SystemPens.ControlText, r);
			float radius = r.Width * 0.5f;
			float X = r.X + radius;
			float Y = r.Y + radius;
			cp = new PointF(X, Y);
			double angle = (_sp.Angle * Math.PI) / 180.0;
			float x2 = (float)(X - radius * Math.Cos(angle));
			float y2 = (float)(Y - radius * Math.Sin(angle));
			markerAngle = new RectangleF(x2 - 5, y2 - 5, 10, 10);
			g.FillEllipse(Brushes.Yellow, markerAngle);
			g.DrawEllipse(SystemPens.ControlText, markerAngle);

			// The sample shape sits a further 30 pixels inside the circle.
			RectangleF rect = r;
			rect.Inflate(-30f, -30f);

			// If the host supplies a font, "text" is drawn at 20% of the circle's height;
			// otherwise the engine paints a rectangle in the supplied colour.
			SampleInfoEventArgs args = new SampleInfoEventArgs();
			args.PresetName = (string)clbPresets.SelectedItem;
			OnSampleInfo(this, args);
			if (args.Font != null)
			{
				using (Font ft = new System.Drawing.Font(args.Font.FontFamily, r.Height * 0.2f, args.Font.Style))
				{
					_l.DrawString(g, "text", ft, args.Color, r);
				}
			}
			else
				_l.DrawRect(g, args.Color, rect);

			// arrow from center to position, 70% of the span
			float span = rect.Width * 0.7f;
			// The arrow starts span pixels from the centre on the handle's side and ends at the
			// centre. With Angle 0 it runs from (X - span, Y) to (X, Y).
			float side1 = (float)(span * Math.Cos(angle));
			float side2 = (float)(span * Math.Sin(angle));
			float x1 = X - side1, x3 = X, y1 = Y - side2, y3 = Y;
			using (Pen pen = new Pen(Color.Black, 2.0f))
			{
				using (System.Drawing.Drawing2D.AdjustableArrowCap cap = new System.Drawing.Drawing2D.AdjustableArrowCap(5f, 5f, false))
				{
					pen.CustomEndCap = cap;
					g.DrawLine(pen,
						x1, y1,
						x3, y3
						);
				}
			}
		}
		/// <summary>
		/// Grid size: 2x2 for 1 to 4 colours, 3x3 for 5 to 9, 4x4 for 10 or more, and colours
		/// beyond the grid are not drawn. Each cell is width/(n + 0.2) and each swatch fills 80% of
		/// it. For n = 2 and a width of 220, cells are 100 wide, so swatches sit at 20..100 and
		/// 120..200.
		/// </summary>
		private void DrawColorsPreview(Graphics g)
		{
			if (_sampleColors != null && _sampleColors.Length > 0)
			{
				int nx = 2, ny = 2;
				if (_sampleColors.Length >= 5 && _sampleColors.Length <= 9)
				{
					nx = 3;
					ny = 3;
				}
				else if (_sampleColors.Length >= 10)
				{
					nx = 4;
					ny = 4;
				}
				RectangleF rr = pnlPreview.ClientRectangle;
				float mg = 0.1f;
				float sx = rr.Width / (nx + 2 * mg), sy = rr.Height / (ny + 2 * mg);
				for (int row = 0; row < ny; row++)
				{
					for (int col = 0; col < nx; col++)
					{
						int ci = row * nx + col;
						if (ci < _sampleColors.Length)
						{
							float x = rr.X + col * sx + 2 * sx * mg;
							float y = rr.Y + row * sy + 2 * sy * mg;
							RectangleF r = new RectangleF(x, y, sx * (1 - 2 * mg), sy * (1 - 2 * mg));
							_l.DrawRect(g, _sampleColors[ci], r, 3.0f, 1.0f, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// A drag starts only from the idle state and only when the press lands on the handle.
		/// </summary>
		void pnlPreview_MouseDown(object sender, MouseEventArgs e)
		{
            if (_status != Status.None)
                return;
            if (markerAngle.Contains(e.X, e.Y))
                _status = Status.Angle;
		}

		/// <summary>
		/// atan2(cp - pointer) gives degrees in -180..180 using the same orientation as the handle
		/// formula, so the handle follows the pointer; for example, a pointer directly left of the
		/// centre gives 0. Changes under one degree are ignored.
		/// </summary>
		void pnlPreview_MouseMove(object sender, MouseEventArgs e)
		{
			if (_status == Status.Angle)
			{
				double angle = Math.Atan2(cp.Y - e.Y, cp.X - e.X) * 180 / Math.PI;
				if (Math.Abs(angle - _sp.Angle) >= 1)
					_sp.Angle = (float)angle;
			}
		}

		/// <summary>
		/// Ends any drag and re-selects the gallery entry that matches the new settings.
		/// </summary>
		void pnlPreview_MouseUp(object sender, MouseEventArgs e)
		{
			_status = Status.None;
			SyncPresetIndex();
		}
		/// <summary>
		/// Invalidating the control repaints the preview panel as well.
		/// </summary>
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated(e);
			pnlPreview.Invalidate();
		}
		/// <summary>
		/// The label is updated even when no engine is set; only the SmartPainter write and repaint
		/// need _sp.
		/// </summary>
		private void tbLightness_Scroll(object sender, EventArgs e)
		{
			if (_sp != null)
			{
				_sp.Brightness = tbLightness.Value;
				pnlPreview.Invalidate();
			}
			lblBrightness.Text = String.Format(C1Localizer.GetString("Brightness") + ": {0}", tbLightness.Value);
		}
		/// <summary>
		/// When changed tabs, sync the preset index.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (pnlPreview != null)
				pnlPreview.Invalidate();
			if (((TabControl)sender).SelectedTab.Text == C1Localizer.GetString("Presets"))
				SyncPresetIndex();
		}

		private void tbSaturation_Scroll(object sender, EventArgs e)
		{
			if (_sp != null)
			{
				_sp.Saturation = tbSaturation.Value;
				pnlPreview.Invalidate();
			}
			lblSaturation.Text = String.Format(C1Localizer.GetString("Saturation") + ": {0}", tbSaturation.Value);
		}

		private void tbHueShift_Scroll(object sender, EventArgs e)
		{
			if (_sp != null)
			{
				_sp.HueShift = tbHueShift.Value;
				pnlPreview.Invalidate();
			}
			lblHueShift.Text = String.Format(C1Localizer.GetString("HueShift") + ": {0}", tbHueShift.Value);
		}

		/// <summary>
		/// Draws each item by setting the engine's LightShape to the item index for the draw, then
		/// restoring the previous shape.
		/// </summary>
		void cbLType_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (_l == null || e.Index == -1)
				return;

			Graphics g = e.Graphics;

			LightShape oldlt = _l.LightShape;
			_l.LightShape = (LightShape)e.Index;
			RectangleF r = e.Bounds;
			e.DrawBackground();
			r.Inflate(-3, -3);
			_l.DrawRect(g, Color.Red, r, 3, 2, false);

			_l.LightShape = oldlt;
		}

		/// <summary>
		/// Same pattern as cbLType_DrawItem, using LightGradient.
		/// </summary>
		void cbLightGradient_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (_l == null || e.Index == -1)
				return;
			Graphics g = e.Graphics;
			LightGradient oldlt = _l.LightGradient;
			_l.LightGradient = (LightGradient)e.Index;
			RectangleF r = e.Bounds;
			e.DrawBackground();
			r.Inflate(-3, -3);
			_l.DrawRect(g, Color.Red, r, 3, 2, false);
			_l.LightGradient = oldlt;
		}

		void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			pnlPreview.Invalidate();
		}

		/// <summary>
		/// Copies the engine's preset string to the clipboard; passing true keeps the data after
		/// the application exits.
		/// </summary>
		private void pnlPreview_DoubleClick(object sender, EventArgs e)
		{
			Clipboard.SetDataObject(_l.SavePresetToString(), true);
		}

		/// <summary>
		/// Selected thumbnails get a rounded outline in the back colour instead of a filled
		/// background. Each thumbnail is drawn by loading Preset.Presets[e.Index] over the engine
		/// with no shadow and Scalable off, then restoring the saved array. notify is switched off
		/// around this and back on afterwards.
		/// </summary>
		void lbPresets_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			System.Drawing.Drawing2D.SmoothingMode old = g.SmoothingMode;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			RectangleF rect = e.Bounds;
			rect.Inflate(-3, -3);
			if (((e.State & DrawItemState.Selected) > 0))
			{
				System.Drawing.Drawing2D.GraphicsPath gp = GraphicsUtils.CreateRoundPath(rect, 3.0f);
				using (Pen pen = new Pen(e.BackColor, 3f))
				{
					g.DrawPath(pen, gp);
				}
				gp.Dispose();
			}
			else
				e.DrawBackground();
			rect.Inflate(-3, -3);
			if (e.Index >= 0)
			{
				_l.notify = false;
				float[] pars = _l.SaveToArray();
				_l.LoadPresetFromArray(Preset.Presets[e.Index].Params);
				_l.ShadowSize = 0;
				_l.Scalable = false;
				_l.DrawRect(e.Graphics, Color.Red, rect, 3.0f);
				_l.LoadFromArray(pars);
				_l.notify = true;
			}
			g.SmoothingMode = old;
		}

		/// <summary>
		/// Setting lbPresets.SelectedIndex, as SyncPresetIndex does, raises this handler whenever
		/// the index changes. If the selected element, or the base element named before ".Text" in
		/// its Info (for example "Bar" for "Bar.Text"), has custom parameters, the gallery preset
		/// is laid over them in the engine. The result is snapshotted into both the element's
		/// Params and _parameters, and the engine is restored. Otherwise the preset is applied to
		/// the engine directly.
		/// </summary>
		private void lbPresets_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lbPresets.SelectedIndex >= 0)
			{
				Preset pp = _l.GetPreset((string)clbPresets.SelectedItem);
				if (pp != null && pp.Params == null && pp.Info.IndexOf(".Text") > 0)
				{
					string nm = pp.Info.Substring(0, pp.Info.IndexOf(".Text"));
					pp = _l.GetPreset(nm);
				}
				if (pp != null && pp.Params != null)
				{
					float[] pars = _l.SaveToArray();
					_l.LoadFromArray(pp.Params);
					_l.LoadPresetFromArray(Preset.Presets[lbPresets.SelectedIndex].Params);
					float[] rr = _l.SaveToArray();
					// Slot 9 of the parameter array carries the element's enabled flag, as in
					// cbCustom_CheckedChanged, so applying a gallery preset keeps it.
					rr[9] = pp.Enabled ? 1 : 0;
					_parameters = pp.Params = rr;
					_l.LoadFromArray(pars);
				}
				else
				{
					_l.LoadPresetFromArray(Preset.Presets[lbPresets.SelectedIndex].Params);
				}
				pnlPreview.Invalidate();
				_l.NotifyChanges();
			}
		}

		private void cbEnabled_CheckedChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Paints a gray rounded swatch at the left end and a white one at the right end, each
		/// twice the label height wide.
		/// </summary>
		private void lblBrightness_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			System.Drawing.Drawing2D.SmoothingMode old = g.SmoothingMode;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			System.Drawing.Rectangle r = lblBrightness.ClientRectangle;

			Rectangle r1 = new Rectangle(r.Location, new Size(r.Height * 2, r.Height));
			r1.Inflate(-2, -2);
			System.Drawing.Drawing2D.GraphicsPath path = GraphicsUtils.CreateRoundPath(r1, 3);
			e.Graphics.FillPath(Brushes.Gray, path);
			e.Graphics.DrawPath(Pens.Black, path);
			path.Dispose();
			r1.X = r.Right - 2 - r1.Width;
			path = GraphicsUtils.CreateRoundPath(r1, 3);
			e.Graphics.FillPath(Brushes.White, path);
			e.Graphics.DrawPath(Pens.Black, path);
			path.Dispose();

			g.SmoothingMode = old;
		}

		/// <summary>
		/// Shared by panel2, panel3 and panel4 to draw a rounded border 2 pixels inside each panel.
		/// </summary>
		private void panel2_Paint(object sender, PaintEventArgs e)
		{
			System.Windows.Forms.Panel sourcePanel = sender as System.Windows.Forms.Panel;
			if (sourcePanel == null)
				return;
			Rectangle r = sourcePanel.ClientRectangle;
			r.Inflate(-2, -2);
			System.Drawing.Drawing2D.GraphicsPath path = GraphicsUtils.CreateRoundPath(r, 3);
			e.Graphics.DrawPath(SystemPens.ControlDark, path);
			path.Dispose();

		}

		/// <summary>
		/// Both swatches show three solid red, green and blue bands; the repeated positions make
		/// hard stops instead of gradients. The left swatch's colours are first passed through
		/// SmartPainterEngine.AdjustColor with -75; the right swatch keeps the plain colours.
		/// </summary>
		private void lblSaturation_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			System.Drawing.Drawing2D.SmoothingMode old = g.SmoothingMode;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			Rectangle r = lblSaturation.ClientRectangle;
			Rectangle r1 = new Rectangle(r.Location, new Size(r.Height * 2, r.Height));
			r1.Inflate(-2, -2);
			System.Drawing.Drawing2D.LinearGradientBrush lb = new System.Drawing.Drawing2D.LinearGradientBrush(r1,
				Color.Red, Color.Blue, 0f);
			System.Drawing.Drawing2D.ColorBlend cb = new System.Drawing.Drawing2D.ColorBlend(6);
			cb.Colors = new Color[] { Color.Red, Color.Red, Color.LimeGreen, Color.LimeGreen, Color.Blue, Color.Blue };
			for (int i = 0; i < cb.Colors.Length; i++)
				cb.Colors[i] = SmartPainterEngine.AdjustColor(cb.Colors[i], 0, -75, 0);
			cb.Positions = new float[] { 0, 0.333f, 0.333f, 0.667f, 0.667f, 1 };
			lb.InterpolationColors = cb;
			lb.GammaCorrection = true;
			System.Drawing.Drawing2D.GraphicsPath path = GraphicsUtils.CreateRoundPath(r1, 3);
			e.Graphics.FillPath(lb, path);
			e.Graphics.DrawPath(Pens.White, path);
			path.Dispose();
			lb.Dispose();

			r1.X = r.Right - 2 - r1.Width;
			lb = new System.Drawing.Drawing2D.LinearGradientBrush(r1,
				Color.Red, Color.Blue, 0f);
			cb = new System.Drawing.Drawing2D.ColorBlend(6);
			cb.Colors = new Color[] { Color.Red, Color.Red, Color.LimeGreen, Color.LimeGreen, Color.Blue, Color.Blue };
			cb.Positions = new float[] { 0, 0.333f, 0.333f, 0.667f, 0.667f, 1 };
			lb.InterpolationColors = cb;
			lb.GammaCorrection = true;
			path = GraphicsUtils.CreateRoundPath(r1, 3);
			e.Graphics.FillPath(lb, path);
			e.Graphics.DrawPath(Pens.White, path);
			path.Dispose();
			lb.Dispose();

			g.SmoothingMode = old;
		}

		/// <summary>
		/// Draws a single spectrum swatch, from violet to red, at the left end of the label.
		/// </summary>
		private void lblHueShift_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			System.Drawing.Drawing2D.SmoothingMode old = g.SmoothingMode;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			System.Drawing.Drawing2D.GraphicsPath path;
			Rectangle r = lblHueShift.ClientRectangle;
			Rectangle r1 = new Rectangle(r.Location, new Size(r.Height * 2, r.Height));
			r1.Inflate(-2, -2);
			System.Drawing.Drawing2D.LinearGradientBrush lb = new System.Drawing.Drawing2D.LinearGradientBrush(r1,
				Color.Violet, Color.Red, 0f);
			System.Drawing.Drawing2D.ColorBlend cb = new System.Drawing.Drawing2D.ColorBlend(7);
			cb.Colors = new Color[] { Color.Violet, Color.Blue, Color.LightBlue, 
										Color.Green, Color.Yellow, Color.Orange, Color.Red };
			cb.Positions = new float[] { 0, 0.1667f, 0.3333f, 0.5f, 0.6667f, 0.8333f, 1 };
			lb.InterpolationColors = cb;
			lb.GammaCorrection = true;
			path = GraphicsUtils.CreateRoundPath(r1, 3);
			g.FillPath(lb, path);
			g.DrawPath(Pens.White, path);
			path.Dispose();
			lb.Dispose();
			g.SmoothingMode = old;
		}

		/// <summary>
		/// Each tab gets a square icon area as wide as the tab height, with the caption centred to
		/// its right, in bold only when the state is exactly Selected. Tab 2 gets a page icon with
		/// three lines. Tabs 0 and 1 get four corner squares, each 40% of the width: reds for tab
		/// 0, red/green/blue/gray for tab 1.
		/// </summary>
		private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			System.Drawing.Drawing2D.SmoothingMode old = g.SmoothingMode;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			RectangleF r = e.Bounds;
			r.Inflate(-3, -3);
			RectangleF r1 = r, textr;
			r1.Width = r1.Height;
			textr = r;
			textr.X = r1.Right;
			textr.Width -= r1.Width;
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;
			using (Font ft = new Font(e.Font, (e.State == DrawItemState.Selected) ? FontStyle.Bold : FontStyle.Regular))
			{
				g.DrawString(this.tabControl1.TabPages[e.Index].Text, ft, SystemBrushes.ControlText, textr, fmt);
			}

			if (e.Index == 2)
			{
				r.Inflate(-1, 0f);
				System.Drawing.Drawing2D.GraphicsPath path = GraphicsUtils.CreateRoundPath(r, 3);
				e.Graphics.FillPath(Brushes.FloralWhite, path);
				e.Graphics.DrawPath(Pens.Black, path);
				e.Graphics.DrawLine(Pens.DarkBlue, r.X + 2, r.Y + r.Height * .25f, r.Right - 2, r.Y + r.Height * .25f);
				e.Graphics.DrawLine(Pens.DarkBlue, r.X + 2, r.Y + r.Height * .50f, r.Right - 2, r.Y + r.Height * .50f);
				e.Graphics.DrawLine(Pens.DarkBlue, r.X + 2, r.Y + r.Height * .75f, r.Right - 2, r.Y + r.Height * .75f);
				path.Dispose();
			}
			else
			{
				float sz = r.Width * 0.4f;
				Brush[] brshes = new Brush[] { Brushes.Red, Brushes.Maroon, Brushes.MistyRose, Brushes.DarkRed };
				if (e.Index == 1)
					brshes = new Brush[] { Brushes.Red, Brushes.Green, Brushes.Blue, Brushes.LightGray };
				System.Drawing.Drawing2D.GraphicsPath path = GraphicsUtils.CreateRoundPath(new RectangleF(r.X, r.Y, sz, sz), 2);
				e.Graphics.FillPath(brshes[0], path);
				e.Graphics.DrawPath(Pens.Black, path);
				path.Dispose();
				path = GraphicsUtils.CreateRoundPath(new RectangleF(r.Right - sz, r.Y, sz, sz), 2);
				e.Graphics.FillPath(brshes[1], path);
				e.Graphics.DrawPath(Pens.Black, path);
				path.Dispose();
				path = GraphicsUtils.CreateRoundPath(new RectangleF(r.Left, r.Bottom - sz, sz, sz), 2);
				e.Graphics.FillPath(brshes[2], path);
				e.Graphics.DrawPath(Pens.Black, path);
				path.Dispose();
				path = GraphicsUtils.CreateRoundPath(new RectangleF(r.Right - sz, r.Bottom - sz, sz, sz), 2);
				e.Graphics.FillPath(brshes[3], path);
				e.Graphics.DrawPath(Pens.Black, path);
				path.Dispose();
			}
			g.SmoothingMode = old;
		}
		/// <summary>
		/// ItemCheck fires before the check state changes, so e.NewValue holds the new state. Row 0
		/// toggles the engine's Enabled flag; other rows toggle the named preset and notify the
		/// engine.
		/// </summary>
		private void clbPresets_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (e.Index > 0)
			{
				Preset p = _l.GetPreset((string)clbPresets.Items[e.Index]);
				if (p != null)
				{
					p.Enabled = e.NewValue == CheckState.Checked;
					_l.NotifyChanges();
				}
			}
			else if (e.Index == 0)
			{
				this.SmartPainterEngine.Enabled = e.NewValue == CheckState.Checked;
			}
		}
		
		/// <summary>
		/// Non-default rows take the element's custom parameters and toggle cbCustom under the stop
		/// flag so its handler does not create or clear them. A ".Text" element without its own
		/// parameters falls back to its base element's parameters and marks the SmartPainter as
		/// text. For Default, cbCustom is forced on and disabled; its handler then runs but does
		/// nothing because row 0 is selected.
		/// </summary>
		private void clbPresets_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._parameters = null;
			this.SmartPainter.PresetName = null;
			if (clbPresets.SelectedIndex > 0)
			{
				Preset p = _l.GetPreset((string)clbPresets.SelectedItem);
				if (p != null)
				{
					_parameters = p.Params;
					this.SmartPainter.PresetName = p.Info;
					stop = true;
					cbCustom.Checked = p.Params != null;
					stop = false;
					cbCustom.Enabled = true;
					label1.Text = p.Description;
					if (p.Params == null && p.Info.IndexOf(".Text") > 0)
					{
						string s = p.Info.Substring(0, p.Info.IndexOf(".Text"));
						p = _l.GetPreset(s);
						if (p != null && p.Params != null)
						{
							this._parameters = p.Params;
							this.SmartPainter.PresetName = p.Info;
							this.SmartPainter.IsText = true;
						}
					}
				}
			}
			else if (clbPresets.SelectedIndex == 0)
			{
				cbCustom.Checked = true;
				cbCustom.Enabled = false;
				label1.Text = C1Localizer.GetString("Default settings are used for data elements.");
			}
			this.SyncPresetIndex(this._parameters);
			tbHueShift.Value = _sp.HueShift;
			tbLightness.Value = _sp.Brightness;
			tbSaturation.Value = _sp.Saturation;
			SyncColorLabels();
			pnlPreview.Invalidate();
			propertyGrid1.Refresh();
			OnElementInfo((string)this.clbPresets.SelectedItem, EventArgs.Empty);
		}

		/// <summary>
		/// While true, cbCustom_CheckedChanged ignores programmatic changes to the check box.
		/// </summary>
		bool stop = false;
		/// <summary>
		/// Checking the box gives the element a snapshot of the engine, with its enabled flag in
		/// slot 9, if it has none yet. Unchecking drops the element's parameters, and a ".Text"
		/// element then previews its base element's custom parameters if any.
		/// </summary>
		private void cbCustom_CheckedChanged(object sender, System.EventArgs e)
		{
			if (stop)
				return;
			if (clbPresets.SelectedIndex > 0)
			{
				Preset p = _l.GetPreset((string)clbPresets.SelectedItem);
				if (p != null)
				{
					if (cbCustom.Checked)
					{
						if (p.Params == null)
						{
							float[] pars = _l.SaveToArray();
							pars[9] = p.Enabled ? 1 : 0;
							p.Params = pars;
						}
					}
					else
					{
						p.Params = null;
						if (p.Info.IndexOf(".Text") > 0)
						{
							string s = p.Info.Substring(0, p.Info.IndexOf(".Text"));
							Preset p1 = _l.GetPreset(s);
							if (p1 != null && p1.Params != null)
								p = p1;
						}
					}
					this.SmartPainter.PresetName = p.Info;
					this._parameters = p.Params;
					this.SyncPresetIndex(this._parameters);
					pnlPreview.Invalidate();
					_l.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Uses the given array; otherwise the selected element's custom parameters, or failing
		/// that the engine's SavePresetToArray. It then selects the gallery entry
		/// Preset.FindPresetIndex returns for that array.
		/// </summary>
		internal void SyncPresetIndex(float[] parms)
		{
			if (parms == null)
			{
				Preset p = _l.GetPreset((string)clbPresets.SelectedItem);
				parms = (p == null || p.Params == null) ? _l.SavePresetToArray() : p.Params;
			}
			lbPresets.SelectedIndex = Preset.FindPresetIndex(parms);
		}
		internal void SyncPresetIndex()
		{
			SyncPresetIndex(null);
		}

		/// <summary>
		/// Refreshes every control from the current engine and SmartPainter, so both must already
		/// be set; it repeats the list rebuild done in the SmartPainterEngine setter and also
		/// refreshes the grid.
		/// </summary>
		internal void Reread()
		{
			tbHueShift.Value = _sp.HueShift;
			tbLightness.Value = _sp.Brightness;
			tbSaturation.Value = _sp.Saturation;
			SyncColorLabels();
			clbPresets.Items.Clear();
			clbPresets.Items.Add("Default");
			clbPresets.SetItemChecked(0, this.SmartPainterEngine.Enabled);
			string[] names = _l.GetPresetNames();
			if (names != null)
			{
				for (int i = 0; i < names.Length; i++)
				{
					int ix = clbPresets.Items.Add(names[i]);
					Preset p = _l.GetPreset(names[i]);
					clbPresets.SetItemChecked(ix, p.Enabled);
				}
			}
			clbPresets.SelectedIndex = 0;
			SyncPresetIndex();
			propertyGrid1.Refresh();
			pnlPreview.Invalidate();
		}
	}
}
