using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using C1.Framework.Extension;

namespace C1.Framework
{
	/// <summary>
	/// Represents a textbox element in a view.
	/// </summary>
	public class TextBoxElement : ControlHostElement
	{
        #region Native Methods

        [DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref Rectangle lParam);
		#endregion

		int m_lineCount;

		#region Native Constants
		const int EM_GETLINECOUNT = 0xBA;
		const int EM_GETRECT = 0xB2;
		const int EM_SETRECT = 0xB3;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="TextBoxElement"/> class.
		/// </summary>
		/// <param name="style">The <see cref="C1.Framework.Style"/> used to format the element.</param>
		/// <param name="text">Text of textbox.</param>
		public TextBoxElement(Style style, string text) : base(style)
		{
			Control = CreateTextBoxControl();
			TextBox.Visible = false;
			TextBox.AutoSize = false;
			TextBox.BorderStyle = BorderStyle.None;
			TextBox.Margin = Padding.Empty;
			TextBox.Multiline = true;
			TextBox.AcceptsReturn = true;

			Text = text;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TextBoxElement"/> class.
		/// </summary>
		/// <param name="text">Text of textbox.</param>
		public TextBoxElement(string text) : this(null, text) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TextBoxElement"/> class.
		/// </summary>
		/// <param name="style">The <see cref="C1.Framework.Style"/> used to format the element.</param>
		public TextBoxElement(Style style) : this(style, string.Empty) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TextBoxElement"/> class.
		/// </summary>
		public TextBoxElement() : this(null, string.Empty) { }

		/// <summary>
		/// Gets or sets value of the textbox.
		/// </summary>
		public string Text
		{
			get
			{
				return (TextBox != null) ? TextBox.Text : string.Empty;
			}
			set
			{
				if (TextBox != null)
					TextBox.Text = value;
			}
		}

		/// <summary>
		/// Gets textbox control.
		/// </summary>
		public TextBox TextBox
		{
			get { return Control as TextBox; }
		}

        /// <summary>
        /// Overridden. Updates the <see cref="C1.Framework.LayoutElement.Bounds"/>.
        /// </summary>
        /// <param name="g">The <see cref="System.Drawing.Graphics"/> used to measure the element.</param>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				if (AutoSize)
				{
					// MaxLength above 50, or zero or less, is not used as a width hint. The length
					// then follows the text with at least 8 characters. Text "hello" gives max(8,
					// 7) = 8, so 10 zeros are measured; MaxLength 20 measures 22.
					var length = TextBox.MaxLength;
					if (length <= 0 || length > 50)
						length = Math.Max(8, TextBox.Text.Length + 2);

					var style = RenderStyle;
					var size = Bounds;
					size.Size = Measure(style, g, 
						new string('0', length + 2),
						AutoWidth ? -1 : size.Width);
					size = style.Inflate(size);

					SetSize(size.Size);
				}

				// Cleared even without AutoSize so later Layout calls do nothing until the element
				// is marked dirty again.
				SetDirty(false);
			}
		}

		/// <summary>
		/// Overridden. Applies style for all sub-elements.
		/// </summary>
		public override void ApplyStyle()
		{
			if (TextBox != null)
			{
				base.ApplyStyle();
				ApplyTextBoxStyle();
			}
		}
        #region Internal Information

        /// <summary>
        /// Creates textbox control.
        /// </summary>
        /// <returns>A <see cref="Control"/> used to support the textbox.</returns>
        protected virtual TextBox CreateTextBoxControl()
		{
			return new TextBoxWithTabHandling();
		}

		/// <summary>
		/// Applies style to the textbox.
		/// </summary>
		protected virtual void ApplyTextBoxStyle()
		{
			if (TextBox != null)
			{
				UpdateAlignment();
				var wordWrap = RenderStyle.WordWrap;
				TextBox.WordWrap = wordWrap;
				// These follow WordWrap and replace the constructor's values. Without word wrap
				// the box is single-line and does not take Return, so IsInputKey hands Return to
				// the view.
				TextBox.Multiline = wordWrap;
				TextBox.AcceptsReturn = wordWrap;
			}
		}
        #endregion

        #region Overrides
		/// <summary>
		/// Overridden. Handles alignment when textchange.
		/// </summary>
		public override void OnTextChanged(EventArgs e)
		{
			// Realign only once the handle exists and the number of lines differs from the stored
			// count, so ordinary typing on the same line sends no extra messages.
			if (Control.IsHandleCreated && m_lineCount > -1 && m_lineCount != LineCount)
				UpdateAlignment();

			base.OnTextChanged(e);
		}

		#endregion

		protected void UpdateAlignment()
		{
			switch (RenderStyle.HorizontalAlignment)
			{
				case Alignment.Far:
					TextBox.TextAlign = HorizontalAlignment.Right;
					break;
				case Alignment.Center:
					TextBox.TextAlign = HorizontalAlignment.Center;
					break;
				default:
					TextBox.TextAlign = HorizontalAlignment.Left;
					break;
			}

			switch (RenderStyle.VerticalAlignment)
			{
				case Alignment.Center:
				case Alignment.Far:
					// Remember the line count the rectangle was computed for; OnTextChanged
					// compares against it to decide whether to realign.
					m_lineCount = LineCount;
					Rectangle oldRc = Rectangle.Empty;
					// Reads the current formatting rectangle so its left edge and width are kept
					// and only the vertical placement changes. Reading Control.Handle creates the
					// handle if it does not exist yet.
					SendMessage(Control.Handle, EM_GETRECT, IntPtr.Zero, ref oldRc);
					Rectangle rc = TextBox.ClientRectangle;
					rc.X = oldRc.X;
					rc.Width = oldRc.Width;
					// Reserve one font height per line plus 2 pixels, and push the rectangle down
					// by the leftover client height. For example, 2 lines at font height 15 give
					// 32; in a 50-pixel client area that is 18 for Far and 9 for Center. The
					// offset is floored at 0 so text taller than the box stays at the top.
					int ht = m_lineCount * TextBox.Font.Height + 2;
					int offset = Math.Max(0, rc.Height - ht);
					switch (RenderStyle.VerticalAlignment)
					{
						case Alignment.Far:
							rc.Offset(0, offset);
							break;
						case Alignment.Center:
							rc.Offset(0, offset / 2);
							break;
						default:
							m_lineCount = -1;
							break;
					}

					SendMessage(Control.Handle, EM_SETRECT, IntPtr.Zero, ref rc);

					break;
			}
		}

		protected int LineCount
		{
			get { return SendMessage(Control.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero); }
		}
        #region Public interfaces

        /// <summary>
        /// Gets text rect.
        /// </summary>
        /// <returns>The rectangle of the textbox.</returns>
        public Rectangle GetVisibleTextRect()
		{
			Rectangle rc = Rectangle.Empty;
			if (TextBox.IsHandleCreated)
			{
				SendMessage(TextBox.Handle, EM_GETRECT, IntPtr.Zero, ref rc);
				// EM_GETRECT gives edit-box client coordinates; adding Bounds moves them into view
				// coordinates. Without a handle the empty rectangle is returned and no handle is
				// created.
				rc.X = rc.X + this.Bounds.X;
				rc.Y = rc.Y + this.Bounds.Y;
			}
			return rc;
		}
        #endregion
        #region TextBoxWithTabHandling

        protected class TextBoxWithTabHandling : TextBox
		{
			const int WM_PAINT = 0x000F;

            #region Properties

            /// <summary>
            /// Gets or sets a value containing cue banner text displayed in the textbox when no text is available.
            /// </summary>
            [DefaultValue((string)null)]
			public string CueBanner { get; set; }

            #endregion
            #region Overrides

            /// <summary>
            /// Overridden. Determines whether the specified key is a regular input key or whether it is a special key that requires preprocessing.
            /// </summary>
            /// <param name="keyData">One of the System.Windows.Forms.Keys values.</param>
            /// <returns>True if the specified key is a regular input key; otherwise, false.</returns>
            protected override bool IsInputKey(Keys keyData)
			{
				IView el;
				// Keys are routed to the view only when the parent is an IView that handles
				// element focus.
				if ((el = this.Parent as IView) != null && el.HandleElementFocus)
				{
					switch (keyData)
					{
						case Keys.Tab:
						case Keys.Shift | Keys.Tab:
							if (!AcceptsTab)
								return el.IsInputKey(this, keyData);
							break;
                        case Keys.Return:
							if (!AcceptsReturn)
								return el.IsInputKey(this, keyData);
							break;
						// In multiline mode Ctrl+Return stays in the box instead of being
						// preprocessed.
						case Keys.Control | Keys.Return:
							if (this.Multiline)
								return true;
							break;
						case Keys.Escape:
							return el.IsInputKey(this, keyData);
					}
				}

				return base.IsInputKey(keyData);
			}

            /// <summary>
            /// Overridden. Raises the System.Windows.Forms.Control.KeyDown event.
            /// </summary>
            /// <param name="e">A KeyEventArgs that contains the event data.</param>
            protected override void OnKeyDown(KeyEventArgs e)
			{
				// Tag must hold the owning element; it sees each keystroke before the base handler
				// runs.
				TextBoxElement el = this.Tag as TextBoxElement;
				if (el != null)
					el.OnKeyDown(e);

                if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Shift | Keys.Tab))
                {
                    if (!this.AcceptsTab)
                    {
                        // Stops a Tab the box does not accept from reaching the edit control as a
                        // key press.
                        e.SuppressKeyPress = true;
                    }
                }
                base.OnKeyDown(e);
			}

            /// <summary>
            /// Overridden. Raises the System.Windows.Forms.Control.KeyPress event.
            /// </summary>
            /// <param name="e">A KeyPressEventArgs that contains the event data.</param>
            protected override void OnKeyPress(KeyPressEventArgs e)
			{
				TextBoxElement el = this.Tag as TextBoxElement;
				if (el != null)
					el.OnKeyPress(e);

                base.OnKeyPress(e);
			}

            /// <summary>
            /// Overridden. Raises the System.Windows.Forms.Control.KeyUp event.
            /// </summary>
            /// <param name="e">A KeyEventArgs that contains the event data.</param>
            protected override void OnKeyUp(KeyEventArgs e)
			{
				TextBoxElement el = this.Tag as TextBoxElement;
				if (el != null)
					el.OnKeyUp(e);

                base.OnKeyUp(e);
			}
            #endregion

            /// <summary>
            /// Processes Windows messages.
            /// </summary>
            /// <param name="m">The Windows System.Windows.Forms.Message to process.</param>
            protected override void WndProc(ref Message m)
			{
				// The base paints first, then the hint is drawn over it, but only while the box is
				// unfocused and empty and a hint is set.
				base.WndProc(ref m);
                if (m.Msg == WM_PAINT && !this.Focused && string.IsNullOrEmpty(this.Text) && !string.IsNullOrEmpty(CueBanner))
                {
                    using (var gr = this.CreateGraphics())
                    {
                        TextBoxEx.DrawText(this, gr, CueBanner, SystemColors.GrayText, this.Enabled ? this.BackColor : SystemColors.Control);
                    }
                }
            }
        }
		#endregion
	}
}
