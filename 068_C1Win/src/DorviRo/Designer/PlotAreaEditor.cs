/*
 * Button that shows whether a symbol is set and draws a small preview of it. On click it opens a
 * SymbolEditorForm seeded with its color, shape, outline color, size and outline width. The form
 * edits copies, and OnClick copies all five back, raises Click and repaints. An empty outline
 * color means no outline, so the preview then draws the symbol without a border.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Resources;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Drop-down button that edits the style used to draw a symbol.
	/// </summary>
	internal class PlotAreaEditor : DropDownButton
	{
		// misc text
		private static string HasSymbol = null;
		private static string NoSymbol = null;

		private System.Drawing.Color color = System.Drawing.Color.Red;
		private System.Drawing.Color outlineColor = System.Drawing.Color.Red;
		private int size = 0;
		private int width = 0;
		private SymbolShapeEnum shape = SymbolShapeEnum.None;

		public PlotAreaEditor()
		{
			// The captions are static, so only the first instance loads the localized strings.
			if(HasSymbol==null)
			{
				HasSymbol = C1.Util.Localization.LocalizationManager.GetString("Symbol");
				NoSymbol = C1.Util.Localization.LocalizationManager.GetString("No symbol");
			}
		}

		/// <summary>
		/// Override Paint method.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if(this.shape==SymbolShapeEnum.None)
				Text = NoSymbol;
			else
				Text = HasSymbol;

			base.OnPaint(e);
			// The preview is centered 36 pixels left of the right edge at mid height; shape None
			// draws only the caption.
			int panel1x = this.ClientRectangle.Right - 36;
			int midY = this.ClientRectangle.Y + this.ClientRectangle.Height / 2;

			global::SymbolRenderer symbol;
			if(this.shape!=SymbolShapeEnum.None)
			{
				// The cast hands the shape to SymbolRenderer and relies on both enums sharing
				// numeric values.
				symbol = new global::SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)this.shape,this.color,this.size);
				// Only a non-empty outline color adds a border, and only then is the outline width
				// used.
				if(!(this.outlineColor.IsEmpty))
				{
					symbol.BorderColor(this.outlineColor);
					symbol.BorderWidth(this.width);
				}
				// Caps are applied after the border is set so the preview fits the button: size 20
				// draws at 12 and outline width 4 at 2. The stored fields keep their values.
				if(symbol.Size() > 12) symbol.Size(12);
				if(symbol.BorderWidth() > 2) symbol.BorderWidth(2);
				symbol.RenderAt(e.Graphics, new Point(panel1x, midY));
				// A new renderer is built on every paint, so its resources are released right
				// after drawing.
				symbol.ReleaseResources();
			}

		}

		/// <summary>
		/// Click event processing.
		/// </summary>
		protected override void OnClick(System.EventArgs e)
		{
			SymbolEditorForm SymbolEditorForm = new SymbolEditorForm(this);
			SymbolEditorForm.Color = this.color;
			SymbolEditorForm.Shape = this.shape;
			SymbolEditorForm.OutlineColor = this.outlineColor;
			SymbolEditorForm.SymbolSize = this.size;
			SymbolEditorForm.OutlineWidth = this.width;
			// The return value is not checked, so the edited values are copied back however the
			// form closed.
			SymbolEditorForm.ShowEditor();

			this.color = SymbolEditorForm.Color;
			this.shape = SymbolEditorForm.Shape;
			this.outlineColor = SymbolEditorForm.OutlineColor;
			this.size = SymbolEditorForm.SymbolSize;
			this.width = SymbolEditorForm.OutlineWidth;

			// Click is raised after all five fields are updated, so handlers see the new symbol.
			base.OnClick (e);
			Invalidate();

		}


		#region Properties
		/// <summary>
		/// Symbol color.
		/// </summary>
		public System.Drawing.Color SymbolColor 
		{
			get { return this.color; }
			set { this.color = value; Invalidate(); } 
		}
		/// <summary>
		/// Outline color.
		/// </summary>
		public System.Drawing.Color OutlineColor 
		{
			get { return this.outlineColor; }
			set 
			{ 
				this.outlineColor = value; 
				Invalidate();
			} 
		}
		/// <summary>
		/// Symbol size.
		/// </summary>
		public int SymbolSize  
		{
			get { return this.size; }
			set { this.size = value; Invalidate();} 
		}
		/// <summary>
		/// Outline width.
		/// </summary>
		public int OutlineWidth  
		{
			get { return this.width; }
			set { this.width = value; Invalidate();} 
		}
		/// <summary>
		/// Symbol shape.
		/// </summary>
		public SymbolShapeEnum Shape 
		{
			get {return this.shape;}
			set 
			{
				this.shape = value;
				Invalidate();
			}
		}
		#endregion Properties


	}
}
