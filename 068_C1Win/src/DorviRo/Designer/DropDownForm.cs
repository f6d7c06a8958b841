using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Popup window that closes when it loses focus or on ESC.
	/// </summary>
	internal class DropDownForm : CaptionedForm
	{
		#region Core

		/// <summary>
		/// Constructs new popup window.
		/// </summary>
		/// <param name="parent">Control that owns the window.</param>
		internal DropDownForm(Control parent)
		{
			// The parent gets focus back after ShowAndWait, and its text, without ampersands and
			// anything from the first colon onwards, becomes the caption.
			this.parent	= parent;
			KeyPreview = true;
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			if (parent!=null)			
				SetCaptionText(parent.Text);
		}

		#endregion

		#region Internals
		Control parent;
		private bool waitForResult = true;

		/// <summary>
		/// Gets whether <see cref="ShowAndWait"/> waits until the window is hidden.
		/// </summary>
		public bool GetWaitForResult()
		{
			return waitForResult;
		}

		/// <summary>
		/// Sets whether <see cref="ShowAndWait"/> waits until the window is hidden.
		/// </summary>
		public void SetWaitForResult(bool value)
		{
			waitForResult = value;
		}

		/// <summary>
		/// Show modal window as dialog box.
		/// </summary>
		/// <returns>Dialog result.</returns>
		protected DialogResult ShowAndWait()
		{
			// With waiting enabled, this loop pumps messages until the form is hidden or closed,
			// imitating ShowDialog while the window still closes when it loses focus.
			Show();
			if (GetWaitForResult())
			{
				while (Visible)
				{
					Application.DoEvents();
				}
			}

			if (parent != null)
				parent.Focus();

			// DialogResult is read after Close; it stays None unless a derived form sets it.
			return DialogResult;
		}

		/// <summary>
		/// Determines whether modal window is to autoclose.
		/// </summary>
		/// <returns><c>true</c>, if modal window is to auto close; otherwise, <c>false</c>.</returns>
		protected virtual bool CanClose
		{
			get { return true; }
		}

		/// <summary>
		/// Determines whether cursor is inside window.
		/// </summary>
		/// <returns><c>true</c>, if cursor is inside window; otherwise, <c>false</c>.</returns>
		protected bool IsCursorInside()
		{
			Rectangle r = new Rectangle(Location, Size);
			return r.Contains(System.Windows.Forms.Control.MousePosition);
		}
		#endregion
		
		#region Core
		/// <summary>
		/// Process key pressed event.
		/// </summary>
		/// <param name="e">Additional event information.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape)
			{
				// Derived forms can override CanClose to keep the window open on Escape or when it
				// loses focus.
				if (CanClose)
					this.Close();
			}
			
		}

		/// <summary>
		/// Process window activation event.
		/// </summary>
		/// <param name="e">Additional event information.</param>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (CanClose)
				this.Close();
		}
		#endregion
	}
}
