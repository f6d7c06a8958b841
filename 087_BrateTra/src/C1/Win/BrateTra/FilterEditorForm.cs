/*
 * Hosts a column filter's editor control in a borderless drop-down form, with a button panel
 * docked beneath it. Show stores the filter, gets its editor, initializes and themes it, records
 * the preferred sizes of the editor and the button panel, then opens the form. GetContentSize
 * relies on those recorded sizes, so Show must run before the form is sized. When the form closes
 * with DialogResult.OK, the owner grid re-applies its filters, and every close repaints the grid.
 * Losing activation closes the form unless the editor asks to stay open.
 */
using C1.Framework;
using C1.Win.BrateTra.Resources;
using C1.Win.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Drop-down form that hosts the editor returned by the <see cref="IC1ColumnFilter.GetEditor"/>
	/// method of the column's filter.
	/// </summary>
	internal class FilterEditorForm : DropDownFormBase
	{
		#region Fields

		/// <summary>
		/// Filter being edited; the Reset button resets it directly rather than going through the
		/// editor.
		/// </summary>
		private IC1ColumnFilter _filter;

		private IC1ColumnFilterEditor _editor;
		private BrateTraBase _owner;
		private FilterButtonPanel _filterButtons;
		/// <summary>
		/// Taken from the grid's ExpressionCollection; when non-null it is used for the
		/// ThemeAdapter and for each editor's ApplyTheme.
		/// </summary>
		private object _gridTheme;
		/// <summary>
		/// Both sizes are recorded in Show before the controls are docked, because docking to the
		/// panel changes their Size.
		/// </summary>
		private Size _filterButtonsPanelPreferredSize;
		private Size _editorControlPreferredSize;
		/// <summary>
		/// Screen rectangle passed to Show and returned by GetOwnerBounds to position the
		/// drop-down.
		/// </summary>
		private Rectangle _bounds;
		/// <summary>
		/// Cleared only while the right-to-left layout changes, so a deactivation raised by that
		/// change does not close the form.
		/// </summary>
		private bool _closeOnDeactivation = true;
		#endregion

		#region Ctor

		public FilterEditorForm(IDropDownOwner owner, BrateTra grid): base(owner)
		{
			_owner = grid;
			InitializeComponent();
			KeyPreview = true;

			// Init our own buttons
			_filterButtons = new FilterButtonPanel(grid);

			// These handlers are removed again in Dispose.
			_filterButtons._btnOk.Click += new System.EventHandler(this._btnApplyFilter_Click);
			_filterButtons._btnReset.Click += new System.EventHandler(this._btnClearFilter_Click);
			_filterButtons._btnCancel.Click += new System.EventHandler(_btnCancel_Click);
			PlainBorders = true;
			FormSizingMode = FormSizingMode.Grip;
			FormBorderStyle = FormBorderStyle.None;
			Focusable = true;
			_gridTheme = grid.ExpressionCollection;
		}
		#endregion


		protected override Size GetContentSize()
		{
			// Covers an editor that is not a Control, including the null editor before Show has
			// run.
			if ( !(_editor is Control) )
			{
				return base.Size;
			}
	
			// Example: form 150x300, editor 200x150, buttons 180x30, vertical padding 4 gives w =
			// 200 and h = max(300, 150+30+8) = 300.
			int w = Math.Max(Width, Math.Max(_editorControlPreferredSize.Width, _filterButtonsPanelPreferredSize.Width));
			int h = Math.Max(Height, _editorControlPreferredSize.Height + _filterButtonsPanelPreferredSize.Height + 2 * _panel.Padding.Vertical);
			// Setting MinimumSize keeps the sizing grip from shrinking the form below its content.
			MinimumSize = new Size(w ,h);
			return new Size(w,h);
		}
		
		public override void ApplyStyle(C1.Win.C1Themes.BaseStyle style, int dpi)
		{
		}

		#region Public
		internal void ApplyStyle()
		{
			_owner._tree.PrepareCache(_owner.Styles.FilterEditor, false);
			Style formStyle = _owner._tree.GetStyle("Form");

			BorderColor = formStyle.BorderColor;
			// Only a fully opaque back color is applied; a translucent style color leaves the
			// current BackColor unchanged.
			if (formStyle.BackColor.A == byte.MaxValue)
			{
				BackColor = formStyle.BackColor;
			}
			Font = formStyle.Font;
			Corners = formStyle.Corners;
			Padding = formStyle.Padding;

			_filterButtons.ApplyStyle(_owner._li, _owner._tree);
			// The three known editor types are tried in turn; an editor of any other type gets no
			// style or theme.
			ColumnFilterEditor colEditor = _editor as ColumnFilterEditor;
			if (colEditor != null)
			{
				colEditor.ApplyStyle(_owner._li, _owner._tree);

				if (_gridTheme != null)
				{
					colEditor.ApplyTheme(_gridTheme);
				}
			}
			else
			{
				ConditionFilterEditor condEditor = _editor as ConditionFilterEditor;
				if (condEditor != null)
				{
					condEditor.ApplyStyle(_owner._li, _owner._tree);
					if (_gridTheme != null)
					{
						condEditor.ApplyTheme(_gridTheme);
					}
				}
				else
				{
					ValueFilterEditor valueEditor = _editor as ValueFilterEditor;
					if (valueEditor != null)
					{
						valueEditor.ApplyStyle(_owner._li, _owner._tree);
						if (_gridTheme != null)
						{
							valueEditor.ApplyTheme(_gridTheme);
						}
					}
				}
			}
		}

		protected override Rectangle GetOwnerBounds()
		{
			return _bounds;
		}

		/// <summary>
		/// Shows this form.
		/// </summary>
		/// <param name="columnIndex">Index of the filtered column.</param>
		/// <param name="rc">Owner rectangle in screen coordinates.</param>
		/// <param name="filter">Filter to edit.</param>
		/// <returns>DialogResult.Cancel if the editor could not be retrieved.</returns>
		public DialogResult Show(int columnIndex, Rectangle rc, IC1ColumnFilter filter)
		{
			_bounds = rc;
			RightToLeft = _owner.RightToLeft;
			RightToLeftLayout = RightToLeft == RightToLeft.Yes;
			StringsManager.LocalizeControl(typeof(RuntimeStrings), _filterButtons, typeof(FilterEditorForm), RuntimeStrings.C1BaseGetInstance(_owner));
			
			_filter = filter;

			_editor = filter.GetEditor();

			// With no editor the form is never opened and the caller receives Cancel.
			if ( _editor == null )
			{
				return DialogResult.Cancel;
			}

			_editor.Initialize(_owner, columnIndex, filter);

			Control editCtrl = _editor as Control;

			if (_gridTheme != null)
			{
				ThemeAdapter cgs = new ThemeAdapter(_gridTheme);

				cgs.ApplyThemeToControlTree(this);
				cgs.ApplyThemeToControlTree(editCtrl);
			}

			ApplyStyle();
			_filterButtons.ApplyBestSize();
			_filterButtonsPanelPreferredSize = _filterButtons.Size;
			// Forces a layout pass so the editor's Size reflects its content before it is
			// recorded.
			editCtrl.PerformLayout();
			_editorControlPreferredSize = editCtrl.Size;

			editCtrl.Dock = DockStyle.Fill;
			_panel.Controls.Add(editCtrl);
			_filterButtons.Dock = DockStyle.Bottom;
			_panel.Controls.Add(_filterButtons);

			// The editor is focused only after the form is open.
			OpenForm();

			((Control)_editor).Focus();
			return DialogResult.OK;
		}

		#endregion Public

		#region Eventhandler Overrides

		protected override void OnFontChanged(EventArgs e)
		{
			_filterButtons.Font = Font;
			base.OnFontChanged(e);
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated (e);
			IsClosed = false;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			// A middle mouse click does not close the form; BeginInvoke delays Close until the
			// deactivation handling has finished.
			if (!_editor.KeepFormOpen && _closeOnDeactivation && Control.MouseButtons != MouseButtons.Middle)
			{
				BeginInvoke(new Action(() => Close()));
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);
			// The IsClosed check keeps filters from being applied for a form that has already
			// closed.
			if (!e.Cancel && DialogResult == DialogResult.OK && !IsClosed)
			{
				_owner.ApplyFilters();
			}

			_owner.Invalidate();
		}
		
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed (e);
			IsClosed = true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled)
			{
				switch ( e.KeyCode )

				{
					case Keys.Enter:
						_btnApplyFilter_Click(this, EventArgs.Empty);
						break;
					case Keys.Menu:
						// Pressing Alt (Keys.Menu) shows the hotkey underlines on the buttons and
						// the editor.
						UpdateEditorsHotKeyPrefix(HotkeyPrefix.Show);
						break;
					case Keys.Escape:
						Close();
						break;
				}
			}
		}

		protected override void OnRightToLeftLayoutChanged(EventArgs e)
		{
			_closeOnDeactivation = false;
			base.OnRightToLeftLayoutChanged(e);
			_closeOnDeactivation = true;
		}

		#endregion

		#region Button Clicks 

		private void _btnApplyFilter_Click(object sender, System.EventArgs e)
		{
			// Changes reach the filter only when validation of the form's controls succeeds.
			if ( Validate() )
			{
				_editor.ApplyChanges();
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void _btnClearFilter_Click(object sender, System.EventArgs e)
		{
			// After the reset, OK makes OnClosing apply the grid's filters.
			_filter.Reset();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion

		internal FilterButtonPanel FilterButtons => _filterButtons;

		/// <summary>
		/// Starts true, becomes false on activation and true again once the form has closed.
		/// </summary>
		internal bool IsClosed { get; private set; } = true;

		internal bool IsCancelClosing
		{
			get { return ClosingUp; }
			set { ClosingUp = value; }
		}

		void UpdateEditorsHotKeyPrefix(HotkeyPrefix hotkeyPrefix)
		{
			_filterButtons.UpdateHotkeyPrefix(HotkeyPrefix.Show);
			// Only the column and condition editors are updated here.
			ColumnFilterEditor colEditor = _editor as ColumnFilterEditor;
			if (colEditor != null)
			{
				colEditor.UpdateHotkeyPrefix(HotkeyPrefix.Show);
			}
			else
			{
				ConditionFilterEditor condEditor = _editor as ConditionFilterEditor;
				if (condEditor != null)
				{
					condEditor.UpdateHotkeyPrefix(HotkeyPrefix.Show);
				}
			}
		}

		#region .Net
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_filterButtons != null)
				{
					// The click handlers are unhooked before the button panel is disposed.
					_filterButtons._btnOk.Click -= new System.EventHandler(this._btnApplyFilter_Click);
					_filterButtons._btnReset.Click -= new System.EventHandler(this._btnClearFilter_Click);
					_filterButtons._btnCancel.Click -= new System.EventHandler(_btnCancel_Click);

					_filterButtons.Dispose();
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Generated Code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterEditorForm));
			this._panel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// _panel
			// 
			this._panel.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// FilterEditorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.Controls.Add(this._panel);
			this.ClientSize = new System.Drawing.Size(150, 300);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MaximumSize = new System.Drawing.Size(550, 550);
			this.Name = "FilterEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.Panel _panel;
		private System.ComponentModel.IContainer components = null;

		#endregion
	}
}
