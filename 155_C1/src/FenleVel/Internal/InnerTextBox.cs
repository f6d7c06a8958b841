using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;

namespace C1.FenleVel.Internal
{
	[ToolboxItem(false)]
	internal class InnerTextBox : RichTextBox
	{
		/// <summary>
		/// The zoom is kept just inside the min and max limits by this margin instead of sitting
		/// exactly on them.
		/// </summary>
		const float c_Delta = (float)(1.0 / 640.0);
		const float c_MinRichEditZoom = 1f / 64f;
		const float c_MaxRichEditZoom = 64;
		const int c_WmPrint = 0x0317;

		#region Constructor

		public InnerTextBox()
		{
			Multiline = false;
			BorderStyle = BorderStyle.None;
		}

		#endregion Constructor

		#region Private Methods

		/// <summary>
		/// Needs a window handle, so it is called from CreateHandle and from the setter only once
		/// the handle exists.
		/// </summary>
		void SetPasswordChar()
		{
			C1.Util.Win.Win32.SendMessage(Handle, Win32.EM_SETPASSWORDCHAR, (IntPtr)_passwordChar, IntPtr.Zero);
		}

		protected void BeginUpdate() { _updateLockCount++; }
		protected void EndUpdate() { _updateLockCount--; }
		#endregion Private Methods

		#region Protected Methods

		protected override void CreateHandle()
		{
			base.CreateHandle();
			SetPasswordChar();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
		}

		protected override void WndProc(ref Message m)
		{
			// WM_PRINT is painted here with a single line of text, masked when a password char is
			// set, and never passed to the base. Empty text paints nothing at all.
			if (m.Msg == c_WmPrint)
			{
				string s = Text;

				if (s != null && s.Length > 0)
				{
					if (PasswordChar != '\0') s = new string(PasswordChar, s.Length);

					// FlatTextBox starts to paint its contents over the button when you resize its size to the very small (see A4332 also)
					using (var dc = new GraphicsUtils.GdiDc(m.WParam, false))
					{
						// Note: should be RightToLeft-aware (this is not the case with simple GetDC/ReleaseDC calls [TFS #68432])
						dc.FillRect(ClientRectangle, Parent == null ? BackColor : Parent.BackColor); // TextBox actually fills only Text area, wchich is smaller

						dc.DrawText(s, ClientRectangle, Font, Enabled ? ForeColor : SystemColors.GrayText,
							TextFormatFlags.Left | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
					}
				}
			}
			else
				base.WndProc(ref m);
		}

		protected bool UpdateLocked
		{
			get { return _updateLockCount != 0; }
		}

		///<exclude/>
		protected override CreateParams CreateParams
		{
			get
			{
				var cp = base.CreateParams;
				cp.ExStyle |= Win32.WS_EX_TRANSPARENT; // INFO "A Win 98/Me, Win 2000/XP: Use the WS_EX_TRANSPARENT bit flag. This makes the parent window transparent to hit-testing so that mouse messages intended for the parent window's siblings behind it are delivered to them. If the parent window does not have this style, messages are delivered to the first sibling window in the window relationship chain. Then the message is delivered first to the child window of the sibling, followed by the siblings of that child, then the next sibling of the parent window, and so on. Note that you cannot enable or disable WS_EX_TRANSPARENT after the window is created."
				return cp;
			}
		}

		#endregion Protected Methods

		#region Public Methods

		public void SetBounds(Rectangle bounds, double zoomFactor)
		{
			SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height, zoomFactor);
		}
		public void SetBounds(int x, int y, int width, int height, double zoomFactor)
		{
			// The requested zoom is stored unclamped and returned by ZoomFactor, while the control
			// itself gets the clamped value.
			_zoomFactor = zoomFactor;
			SetBounds(x, y, width, height);
			var value = (float)_zoomFactor;
			
			// For editing TextboxViewer HiRes content we are using ZoomFactor property
			if (value < c_MinRichEditZoom + c_Delta)
				value = c_MinRichEditZoom + c_Delta;
			else if (value > c_MaxRichEditZoom - c_Delta)
				value = c_MaxRichEditZoom - c_Delta;
			
			base.ZoomFactor = value;
		}

		public new double ZoomFactor { get { return _zoomFactor; } }

		#endregion Public Methods

		#region Public Properties
		public char PasswordChar
		{
			get
			{
				return _passwordChar;
			}
			set
			{
				// Skips the window message when the value does not change.
				if (_passwordChar == value) return;
				_passwordChar = value;

				if (IsHandleCreated)
					SetPasswordChar();
			}
		}
		#endregion Public Properties

		int _updateLockCount;
		char _passwordChar;
		double _zoomFactor = 1;
	}
}
