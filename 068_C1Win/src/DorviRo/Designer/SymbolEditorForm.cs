/*
 * Drop-down form that edits a symbol's color, shape, size and optional outline, and previews the
 * result on a sample button. Its public properties read and write the child controls directly, so
 * OnPaintSample draws from the controls' current values. The outline checkbox and OutlineColor are
 * linked: an empty outline color means no outline. OnLoad sets the checkbox from that color, then
 * OnOutlineChange enables or disables the outline controls. Callers set the properties, call
 * ShowEditor, then read them back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.DorviRo;

namespace C1.Win.DorviRo.Designer
{
	internal class SymbolEditorForm : DropDownForm
	{
		private ValueEditor btnColor;
		private System.Windows.Forms.CheckBox cbOutline;
		private ValueEditor btnOutlineColor;
		private System.Windows.Forms.Label label1;
		private SymbolShapeComboBox btnShape;
		private System.Windows.Forms.Button btnSample;
		private System.Windows.Forms.NumericUpDown udSize;
		private System.Windows.Forms.NumericUpDown udOutlineWidth;
		private System.Windows.Forms.Label lblOutlineWidth;
		private System.ComponentModel.Container components = null;

		internal SymbolEditorForm(Control c) : base(c)
		{

			// InitializeComponent creates no container, so components stays null and Dispose skips
			// it.
			this.components = null;
			InitializeComponent();

			Size = new Size(Size.Width, Size.Height-FontHeight);
			if(c!=null)
				ChartDesignerUtilities.PositionFormBelowControl(c,this);

			ApplyCaptionLayout();
			C1.Util.Localization.LocalizationManager.ApplyLocalization(this, this.components);

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Public Properties
		/// <summary>
		/// Symbol color.
		/// </summary>
		public System.Drawing.Color Color
		{
			get {return btnColor.Color1;}
			set {btnColor.Color1=value;}
		}
		/// <summary>
		/// Outline color.
		/// </summary>
		public System.Drawing.Color OutlineColor
		{
			get {return btnOutlineColor.Color1;}
			set {btnOutlineColor.Color1=value;}
		}
		/// <summary>
		/// Symbol size.
		/// </summary>
		public int SymbolSize
		{
			// NumericUpDown throws ArgumentOutOfRangeException for values outside Minimum and
			// Maximum, which InitializeComponent leaves at their defaults of 0 and 100.
			set {udSize.Value = value;}
			get {return (int)udSize.Value;}
		}
		/// <summary>
		/// Outline width.
		/// </summary>
		public int OutlineWidth
		{
			get{return (int)(udOutlineWidth.Value);}
			// The same 0 to 100 range rule as SymbolSize applies here.
			set{udOutlineWidth.Value=value;}
		}
		/// <summary>
		/// Symbol shape.
		/// </summary>
		public SymbolShapeEnum Shape
		{
			get 
			{
				// An empty selection reads as None, which OnPaintSample treats as nothing to draw.
				if (btnShape.GetSelectedValue() == null)
					return SymbolShapeEnum.None;
				else 
					return (SymbolShapeEnum)btnShape.GetSelectedValue();
			}
			set {btnShape.SetSelectedValue(value);}
		}

		#endregion Public Properties
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnColor = new ValueEditor();
			this.cbOutline = new System.Windows.Forms.CheckBox();
			this.btnOutlineColor = new ValueEditor();
			this.btnSample = new System.Windows.Forms.Button();
			this.udSize = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.btnShape = new SymbolShapeComboBox();
			this.lblOutlineWidth = new System.Windows.Forms.Label();
			this.udOutlineWidth = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.udSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udOutlineWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// btnColor
			// 
			this.btnColor.Color1 = System.Drawing.Color.Red;
			this.btnColor.Location = new System.Drawing.Point(8, 62);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(96, 22);
			this.btnColor.TabIndex = 4;
			this.btnColor.Text = "Color";
			this.btnColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnColor.Click += new System.EventHandler(this.OnChange);
			// 
			// cbOutline
			// 
			this.cbOutline.Location = new System.Drawing.Point(8, 144);
			this.cbOutline.Name = "cbOutline";
			this.cbOutline.Size = new System.Drawing.Size(80, 20);
			this.cbOutline.TabIndex = 5;
			this.cbOutline.Text = "Outline";
			this.cbOutline.CheckedChanged += new System.EventHandler(this.OnOutlineChange);
			// 
			// btnOutlineColor
			// 
			this.btnOutlineColor.Color1 = System.Drawing.Color.Red;
			this.btnOutlineColor.Location = new System.Drawing.Point(8, 166);
			this.btnOutlineColor.Name = "btnOutlineColor";
			this.btnOutlineColor.Size = new System.Drawing.Size(96, 22);
			this.btnOutlineColor.TabIndex = 6;
			this.btnOutlineColor.Text = "Color";
			this.btnOutlineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnOutlineColor.Click += new System.EventHandler(this.OnChange);
			// 
			// btnSample
			// 
			this.btnSample.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSample.Location = new System.Drawing.Point(8, 8);
			this.btnSample.Name = "btnSample";
			this.btnSample.Size = new System.Drawing.Size(96, 48);
			this.btnSample.TabIndex = 7;
			this.btnSample.Click += new System.EventHandler(this.OnClose);
			this.btnSample.Paint += new PaintEventHandler(this.OnPaintSample);
			// 
			// udSize
			// 
			this.udSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udSize.Location = new System.Drawing.Point(64, 114);
			this.udSize.Name = "udSize";
			this.udSize.Size = new System.Drawing.Size(40, 20);
			this.udSize.TabIndex = 8;
			this.udSize.ValueChanged += new System.EventHandler(this.OnChange);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 114);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.TabIndex = 9;
			this.label1.Text = "Size:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnShape
			// 
			this.btnShape.Location = new System.Drawing.Point(8, 88);
			this.btnShape.Name = "btnShape";
			this.btnShape.Size = new System.Drawing.Size(96, 22);
			this.btnShape.TabIndex = 10;
			this.btnShape.Text = "Shape";
			this.btnShape.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnShape.SetSelectedValue(null);
			this.btnShape.Click += new System.EventHandler(this.OnChange);
			// 
			// lblOutlineWidth
			// 
			this.lblOutlineWidth.Location = new System.Drawing.Point(8, 192);
			this.lblOutlineWidth.Name = "lblOutlineWidth";
			this.lblOutlineWidth.Size = new System.Drawing.Size(48, 20);
			this.lblOutlineWidth.TabIndex = 12;
			this.lblOutlineWidth.Text = "Width:";
			this.lblOutlineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udOutlineWidth
			// 
			this.udOutlineWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udOutlineWidth.Location = new System.Drawing.Point(64, 192);
			this.udOutlineWidth.Name = "udOutlineWidth";
			this.udOutlineWidth.Size = new System.Drawing.Size(40, 20);
			this.udOutlineWidth.TabIndex = 11;
			this.udOutlineWidth.ValueChanged += new System.EventHandler(this.OnChange);
			// 
			// SymbolEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(114, 216);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblOutlineWidth,
																		  this.udOutlineWidth,
																		  this.btnShape,
																		  this.label1,
																		  this.udSize,
																		  this.btnSample,
																		  this.btnOutlineColor,
																		  this.cbOutline,
																		  this.btnColor});
			this.MinimumSize = new System.Drawing.Size(122, 224);
			this.Name = "SymbolEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.udSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udOutlineWidth)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected override bool CanClose
		{
			// Reports false while either color picker or the shape picker has its own drop-down
			// open.
			get {return !btnColor.IsOpen() && !btnOutlineColor.IsOpen() && !btnShape.IsOpen();}
		}

		#region Control Events
		/// <summary>
		/// Displays the symbol editor.
		/// </summary>
		/// <returns>The dialog result of the editor.</returns>
		public DialogResult ShowEditor()
		{
			return ShowAndWait();
		}
		private void OnLoad(object sender, System.EventArgs e)
		{
			// Setting Checked raises CheckedChanged only when the value changes, so
			// OnOutlineChange is also called directly. Without that call, an unchecked box would
			// leave the outline controls enabled.
			cbOutline.Checked = !(OutlineColor.IsEmpty);
			OnOutlineChange(this,new EventArgs());
		}

		private void OnPaintSample(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(Shape != SymbolShapeEnum.None)
			{
				global::SymbolRenderer symbol = new global::SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)Shape,Color,SymbolSize);
				if(!OutlineColor.IsEmpty)
				{
					symbol.BorderColor(OutlineColor);
					symbol.BorderWidth(OutlineWidth);
				}

				// The caps keep the sample inside the 96x48 button: size 40 draws at 30 and
				// outline width 8 at 5. The control values stay unchanged.
				if(symbol.Size()>30) symbol.Size(30);
				if(symbol.BorderWidth()>5) symbol.BorderWidth(5);

				// The symbol is centered in the sample button's client area.
				symbol.Render(
					e.Graphics, 
					new PointF(btnSample.ClientRectangle.Location.X+btnSample.ClientRectangle.Width/2,
					(float)btnSample.ClientRectangle.Location.Y+btnSample.ClientRectangle.Height/2)
					);
				symbol.ReleaseResources();
			}
		}

		private void OnChange(object sender, System.EventArgs e)
		{
			btnSample.Invalidate();
		}

		private void OnOutlineChange(object sender, System.EventArgs e)
		{
			btnOutlineColor.Enabled = cbOutline.Checked;
			udOutlineWidth.Enabled = cbOutline.Checked;
			lblOutlineWidth.Enabled = cbOutline.Checked;
			// Checking keeps a non-empty outline color or defaults to black. Unchecking stores
			// Color.Empty, which is how OutlineColor reports that there is no outline.
			if(cbOutline.Checked)
			{
				if(!OutlineColor.IsEmpty)
					btnOutlineColor.Color1 = OutlineColor;
				else
					btnOutlineColor.Color1 = Color.Black;
			}
			else
				btnOutlineColor.Color1 = Color.Empty;
			btnSample.Invalidate();
		}

		/// <summary>
		/// Clicking the sample button closes the form.
		/// </summary>
		private void OnClose(object sender, System.EventArgs e)
		{
			this.Close();		
		}
		#endregion Control Events

	}
}
