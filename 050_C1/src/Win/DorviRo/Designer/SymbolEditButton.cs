/*
 * Shows a preview of a symbol's shape, fill colour, size, outline colour and outline width on a
 * designer button. Clicking opens a SymbolEditorForm filled with those values, then copies the
 * edited values back and repaints. Painting switches the caption between two localized strings
 * depending on whether the shape is None. LabelForm is a topmost panel form whose toolbar-less
 * PropertyGrid edits the object assigned to SelectedObject.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.DorviRo.Designer
{
	internal class SymbolEditButton : DropDownButton
	{
		private Color _clr = Color.Red;
		private Color _oclr = Color.Red;
		private int _sz;
		private int _ow;
		private SymbolShapeEnum _shape;
		/// <summary>
		/// These localized captions are shared by all instances: the first constructor call loads
		/// them and later instances reuse them.
		/// </summary>
		private static string _sNoSymbol, _sSymbol;

		/// <summary>
		/// Hidden from the Properties window and designer serialization; this and the other symbol
		/// setters invalidate so the preview repaints at once.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Color Color
		{
			get {return _clr;}
			set
			{
				_clr = value;
				this.Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Color OutlineColor
		{
			get {return _oclr;}
			set
			{
				_oclr = value;
				this.Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int SymbolSize
		{
			get {return _sz;}
			set
			{
				_sz = value;
				this.Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int OutlineWidth
		{
			get {return _ow;}
			set
			{
				_ow = value;
				this.Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public SymbolShapeEnum Shape
		{
			get {return _shape;}
			set
			{
				_shape = value;
				this.Invalidate();
			}
		}

		#region Constructor
		public SymbolEditButton()
		{
			if(SymbolEditButton._sSymbol == null)
			{
				SymbolEditButton._sSymbol = C1.Util.Localization.LocalizationManager.GetString("Symbol");
				SymbolEditButton._sNoSymbol = C1.Util.Localization.LocalizationManager.GetString("No symbol");
			}
		}
		#endregion

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			// The caption is set before base.OnPaint so the base draws the current text.
			if((int)_shape == (int)SymbolShapeEnum.None)
				this.Text = _sNoSymbol;
			else
				this.Text = _sSymbol;
			base.OnPaint (e);

			// The symbol is centred 36 pixels left of the right edge, at the vertical middle.
			int x = this.ClientRectangle.Right - 36;
			int y = this.ClientRectangle.Y + this.ClientRectangle.Height / 2;

			if((int)_shape != (int)SymbolShapeEnum.None)
			{
				// The shape is converted to the base library enum by its numeric value.
				C1.Win.DorviRoBase.baseSymbolDraw sd = 
					new C1.Win.DorviRoBase.baseSymbolDraw((C1.Win.DorviRoBase.SymbolShapeEnum)_shape, 
					_clr, _sz); 
				// The outline is applied only when an outline colour is set, that is, not
				// Color.Empty.
				if(!_oclr.IsEmpty)
				{
					sd.Color2 = _oclr;
					sd.Size2 = _ow;
				}
				// Clamping keeps the preview inside the button: a SymbolSize of 20 draws at 12 and
				// an OutlineWidth of 5 draws at 2, while the stored fields keep 20 and 5.
				if(sd.Size > 12)
					sd.Size = 12;
				if(sd.Size2 > 2)
					sd.Size2 = 2;
                sd.Draw(e.Graphics, new Point(x, y));
                sd.Dispose();
			}

		}
		#endregion

		#region Events
		protected override void OnClick(System.EventArgs e)
		{
			SymbolEditorForm sef = new SymbolEditorForm(this);
			sef.Color = _clr;
			sef.Shape = _shape;
			sef.OutlineColor = _oclr;
			sef.SymbolSize = _sz;
			sef.OutlineWidth = _ow;
			sef.ShowDialog();
			// Whatever the dialog returns, its current values replace the fields.
			_clr = sef.Color;
			_shape = sef.Shape;
			_oclr = sef.OutlineColor;
			_sz = sef.SymbolSize;
			_ow = sef.OutlineWidth;
			base.OnClick(e);
			this.Invalidate();
		}
		#endregion

	}

	internal class LabelForm : PanelForm
	{
		private PropertyGrid _pg;
		
		#region Public Properties
		public object SelectedObject
		{
			get {return _pg.SelectedObject;}
			set
			{
				_pg.SelectedObject = value;
			}
		}

		#endregion


		#region Constructor
		public LabelForm()
			: base(null)
		{
			_pg = new PropertyGrid();
			_pg.Dock = DockStyle.Fill;
			_pg.ToolbarVisible = false;
			this.Controls.Add(_pg);
			this.TopMost = true;
		}
		#endregion

		#region Overloading
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
		#endregion

		#region Show Dialog
		public DialogResult ShowDialog()
		{
			this.ShowDialogInternal();
			return this.DialogResult;
		}

		protected override bool CanClose
		{
			// Closing is allowed only while InForm is false.
			get {return !InForm;}
		}
		#endregion

	}
}
