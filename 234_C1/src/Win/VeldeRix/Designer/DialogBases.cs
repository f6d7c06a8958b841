using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.VeldeRix.Designer
{
	// Written from their callers (ColorButton, FillSwatch, ListDropDown, FillPickerForm, PropertyGridForm,
	// TextEditorForm); the 3D chart's versions of the 2D chart's DropDownButton and DropDownForm.

	/// <summary>
	/// Flat button that draws a drop-down arrow at its right edge; the swatches draw their sample left of it.
	/// </summary>
	internal class SwatchBase : Button
	{
		/// <summary>
		/// Set by a swatch while the picker it opens is shown.
		/// </summary>
		protected bool jh;

		/// <summary>
		/// The same flag under the name the fill swatch gives it.
		/// </summary>
		protected bool isActive
		{
			get { return jh; }
			set { jh = value; }
		}

		/// <summary>
		/// Gets whether the swatch's picker is open: a dialog that hosts the swatch stays open meanwhile.
		/// </summary>
		public bool IsDirty
		{
			get { return jh; }
		}

		public SwatchBase()
		{
			FlatStyle = FlatStyle.Flat;
			TextAlign = ContentAlignment.MiddleLeft;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = new Rectangle(ClientRectangle.Right - 20, ClientRectangle.Top + 3, 15, ClientRectangle.Height - 6);
			ControlPaint.DrawComboButton(e.Graphics, r, ButtonState.Flat);
		}
	}

	/// <summary>
	/// Popup dialog that closes when it loses focus or on Escape, unless <see cref="CanClose"/> refuses.
	/// </summary>
	internal class DialogFormBase : CaptionedForm
	{
		private Control _owner;

		/// <summary>
		/// Creates the popup for the control that opens it (null for none), which gets the focus back when the
		/// popup closes.
		/// </summary>
		public DialogFormBase(Control owner)
		{
			_owner = owner;
			KeyPreview = true;
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
		}

		/// <summary>
		/// Called once the derived form's controls are in: lays the popup out borderless under its own caption,
		/// which takes the owner's text (before localization, which searches it for ':').
		/// </summary>
		protected void LoadComplete()
		{
			ApplyBorderlessLayout();
			if (_owner != null)
				SetTitle(_owner.Text);
		}

		/// <summary>
		/// Shows the popup and pumps messages until it is hidden or closed.
		/// </summary>
		protected void InteractiveEditEnd()
		{
			Show();
			while (Visible)
				Application.DoEvents();
			if (_owner != null)
				_owner.Focus();
		}

		/// <summary>
		/// Whether the popup may close on Escape or when it loses focus.
		/// </summary>
		protected virtual bool CanClose()
		{
			return true;
		}

		/// <summary>
		/// Whether the mouse is inside the popup (a drop-down of one of its controls is open over it).
		/// </summary>
		protected bool HasFocus()
		{
			return new Rectangle(Location, Size).Contains(Control.MousePosition);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape && CanClose())
				Close();
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (CanClose())
				Close();
		}
	}
}
