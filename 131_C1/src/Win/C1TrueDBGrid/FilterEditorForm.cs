/*
 * A borderless popup form that hosts a column's filter editor below a grid header cell. Show gets
 * the editor from the filter, initializes it, sizes the form around it, keeps it on screen, and
 * shows it modelessly, owned by the grid window. Apply validates, pushes the editor's changes into
 * the filter and closes with OK. Clear resets the filter and closes with OK. Cancel, Escape or
 * losing activation close without applying. On an OK close, the grid reapplies its filters once,
 * guarded by _closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class FilterEditorForm : Form
	{
		IC1ColumnFilter _filter;
		IC1ColumnFilterEditor _editor;
		IGridBase _owner;
		/// <summary>
		/// Prevents ApplyFilters from running twice if closing is processed again; it is reset on
		/// each activation.
		/// </summary>
		bool _closed;
		int _columnIndex;
		/// <summary>
		/// Set in OnLoad; when a theme was applied, OnPaint skips the default header background.
		/// </summary>
		bool _hasTheme = false;

		/// <summary>
		/// Gap in pixels between the form edge and the hosted editor.
		/// </summary>
		const int MARGIN = 2;

		public FilterEditorForm()
		{
			InitializeComponent();
			this.KeyPreview = true;
		}

		public DialogResult Show(IGridBase owner, int columnIndex, Rectangle rc, IC1ColumnFilter filter)
		{
			this.Font = owner.FilterEditorFont;

			Color c = owner.FilterEditorBackColor;
			// Only a fully opaque color is applied; any other keeps the form's current back color.
			if (c.A == 255)
				this.BackColor = c;
			this.RightToLeft = owner.RightToLeft;
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), this, "FilterEditorForm", owner.GetCulture());

			_columnIndex = columnIndex;
			_owner = owner;
			_filter = filter;

			// get editor
			_editor = filter.GetEditor();
			// A filter with no editor is never shown, and the caller gets Cancel.
			if (_editor == null)
				return DialogResult.Cancel;

			_toolStrip.Font = this.Font;

			_editor.Initialize(owner, columnIndex, filter);
			Control ctl = _editor as Control;
			this.Controls.Add(ctl);
			// The width is never smaller than the designer width. The height fits the editor plus
			// the toolstrip and margins exactly.
			this.Width = Math.Max(this.Width, ctl.Width + 2 * MARGIN);
			this.Height = ctl.Height + _toolStrip.Height + 2 * MARGIN;
			ctl.Location = new Point(MARGIN, MARGIN);

			// adjust position (RTL and screen bounds)
			Rectangle rcS = System.Windows.Forms.Screen.FromControl(owner.Window).Bounds;
			// Right edges are aligned when the cell is wider than the form, otherwise left edges:
			// a cell from 100 to 600 with a form 420 wide gives X = max(100, 180) = 180. The form
			// goes below the cell, flipping above it if it would pass the screen bottom.
			Point pt = new Point(Math.Max(rc.X, rc.Right - this.Width), rc.Bottom);
			if (pt.Y + this.Height > rcS.Bottom)
				pt.Y = rc.Y - this.Height;
			if (pt.X + this.Width > rcS.Right)
				pt.X = rcS.Right - this.Width;
			this.Location = pt;

			ctl.Focus();
			// Returns OK meaning the popup was shown, not that a filter was applied.
			this.Show(owner.Window);
			return DialogResult.OK;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			_hasTheme = _owner.ApplyThemeToControl(this);
			if (_hasTheme)
			{
				this.BackColor = _owner.FilterEditorBackColor;
				this.Font = _owner.FilterEditorFont;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!_hasTheme)
			{
				Rectangle r = this.ClientRectangle;
				r.Inflate(10, 10);
				C1.Win.C1TrueDBGrid.Util.XpTheme.DrawHeader(e.Graphics, r,
					System.Drawing.SystemBrushes.Control,
					default(Border3DStyle), 1, false);
			}
			base.OnPaint(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			_toolStrip.Font = this.Font;
			base.OnFontChanged(e);
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ClassStyle |= 0x00020000;	// CS_DROPSHADOW
				return cp;
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			// While active, invalid values block focus changes. _closed is cleared so the next OK
			// close applies filters again.
			this.AutoValidate = AutoValidate.EnablePreventFocusChange;
			((Control)_editor).Focus();
			_closed = false;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			// Validation is disabled first so an invalid value cannot stop the form from closing
			// as Cancel.
			if (!_editor.KeepFormOpen)
			{
				this.AutoValidate = AutoValidate.Disable;
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			// Filters are applied only on an uncancelled OK close, but the grid is repainted on
			// every close.
			if (!e.Cancel && this.DialogResult == DialogResult.OK && !_closed)
			{
				_owner.ApplyFilters();
				_closed = true;
			}
			_owner.Invalidate();
		}

		// process shortcuts

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// KeyPreview set in the constructor lets these keys reach the form from the editor.
			// Escape closes without setting OK; Enter acts like Apply.
			if (!e.Handled)
				switch (e.KeyCode)
				{
					case Keys.Escape:
						Close();
						break;
					case Keys.Enter:
						_btnApplyFilter_Click(this, EventArgs.Empty);
						break;
				}
		}

		private void _btnApplyFilter_Click(object sender, EventArgs e)
		{
			// Validate runs the value controls' Validating handlers; a cancelled one keeps the
			// form open with the error shown.
			if (this.Validate())
			{
				_editor.ApplyChanges();
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void _btnClearFilter_Click(object sender, EventArgs e)
		{
			// use the owner to make sure all handlers will be called
			this.AutoValidate = AutoValidate.Disable;
			// Validation is disabled so Clear works even while a value is invalid. The column's
			// filter text is reset along with the filter.
			_filter.Reset();
			_owner.ColByIndex(_columnIndex).ResetFilterText();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void _btnCancel_Click(object sender, EventArgs e)
		{
			// Validation is disabled so Cancel works even while a value is invalid.
			this.AutoValidate = AutoValidate.Disable;
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}
