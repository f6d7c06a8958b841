/*
 * Defines two content elements: one holding an arbitrary value that triggers relayout or repaint
 * when it changes, and one hosting a borderless WinForms TextBox. The text box element sizes
 * itself from a measured string of zeros when AutoSize is set. It maps the style's horizontal
 * alignment onto the control and emulates vertical alignment by shifting the edit control's
 * formatting rectangle through Win32 messages. A nested TextBox subclass passes key events to the
 * TextBoxElement found in its Tag, and lets a parent XView decide about Tab, Enter and Escape when
 * that view handles element focus.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Framework
{
	#region ValueElement

	internal class ValueElement : ContentElement
	{
		protected object _value;

		public ValueElement(Style style, object value)
		{
			this.Style = style;
			this.Value = value;
		}

		public ValueElement(object value)
			: this(null, value)
		{
		}

		public ValueElement()
			: this(null, null)
		{
		}

		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				// This is a reference comparison on object, so two boxed copies of an equal value
				// still count as a change.
				if (_value != value)
				{
					_value = value;

					// With AutoSize the element is marked dirty so the next Layout remeasures it;
					// otherwise only a repaint is requested.
					if (AutoSize)
						SetDirty();
					else
						Invalidate();
				}
			}
		}

		public override object GetValue()
		{
			return this.Value;
		}
	}

	#endregion ValueElement

	#region TextBoxElement

	internal class TextBoxElement : ControlHostElement
	{
		private const int EM_CHARFROMPOS = 0x00D7;
		private const int EM_LINEFROMCHAR = 0x00C9;
		private const int EM_GETLINECOUNT = 0x00BA;
		private const int EM_GETRECT = 0x00b2;
		private const int EM_SETRECT = 0x00b3;

		private int _lineCount;

		[DllImport("USER32.DLL", EntryPoint = "SendMessage")]
		private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
		[DllImport("USER32.DLL", EntryPoint = "SendMessage")]
		private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, ref Rectangle rc);

		public TextBoxElement(Style style, string text)
			: base(style)
		{
			// The control must exist before the setup below; the Text setter silently ignores
			// values while TextBox is null.
			this.Control = CreateTextBoxControl();

			// Setup control
			this.TextBox.Visible = false;
			this.TextBox.AutoSize = false;
			this.TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.TextBox.Margin = System.Windows.Forms.Padding.Empty;
			this.TextBox.Multiline = true;
			this.TextBox.AcceptsReturn = true;
			this.Text = text;
		}

		public TextBoxElement(string text)
			: this(null, text)
		{
		}

		public TextBoxElement(Style style)
			: this(style, string.Empty)
		{
		}

		public TextBoxElement()
			: this(null, string.Empty)
		{
		}

		public string Text
		{
			get
			{
				if (this.TextBox == null)
					return string.Empty;
				else
					return TextBox.Text;
			}
			set
			{
				if (this.TextBox != null)
					this.TextBox.Text = value;
			}
		}

		public TextBox TextBox
		{
			get
			{
				return this.Control as TextBox;
			}
		}

		public override void Layout(System.Drawing.Graphics g)
		{
			if (base.IsDirty)
			{
				if (AutoSize)
				{
					// Calculate size
					int maxLen = TextBox.MaxLength;
					// WinForms defaults MaxLength to 32767, so this fallback usually applies: text
					// of length 3 gives max(8, 5) = 8, and 10 zeros are measured. An explicit
					// MaxLength of 20 measures 22 zeros.
					if (maxLen <= 0 || maxLen > 50)
						maxLen = System.Math.Max(8, TextBox.Text.Length + 2);

					Style style = RenderStyle;
					Rectangle rect = Rectangle.Empty;
					rect.Size = style.Measure(this, g,
						new string('0', maxLen + 2),
						AutoWidth ? -1 : rect.Width);
					rect = style.Inflate(rect);

					SetSize(rect.Size);
				}

				base.SetDirty(false);
			}

			// Style and bounds are reapplied on every Layout, whether or not the element was
			// dirty.
			this.ApplyStyle();
			this.UpdateControlBounds();
		}

		public override void ApplyStyle()
		{
			if (this.TextBox != null)
			{
				base.ApplyStyle();
				this.ApplyTextBoxStyle();
			}
		}

		#region TextBox specific code

		protected virtual TextBox CreateTextBoxControl()
		{
			return new TextBoxWithTabHandling();
		}

		protected virtual void ApplyTextBoxStyle()
		{
			if (this.TextBox != null)
			{
				this.UpdateAlignment();
				this.TextBox.WordWrap = RenderStyle.WordWrap;
				// These follow WordWrap and override the constructor's settings, so a non-wrapping
				// style gives a single-line box that does not accept Enter.
				this.TextBox.Multiline = RenderStyle.WordWrap;
				this.TextBox.AcceptsReturn = RenderStyle.WordWrap;
			}
		}

		public override void OnTextChanged(EventArgs e)
		{
			// Alignment is recomputed only when the line count differs from the one cached at the
			// last vertical alignment, so the text offset tracks added or removed lines.
			if (_lineCount > -1 && _lineCount != LineCount)
				UpdateAlignment();
			base.OnTextChanged(e);
		}

		protected void UpdateAlignment()
		{
			Alignment align = RenderStyle.HorizontalAlignment;
			switch (align)
			{
				case Alignment.Center:
					TextBox.TextAlign = HorizontalAlignment.Center;
					break;
				case Alignment.Far:
					TextBox.TextAlign = HorizontalAlignment.Right;
					break;
				case Alignment.Near:
				default:
					TextBox.TextAlign = HorizontalAlignment.Left;
					break;
			}
			align = RenderStyle.VerticalAlignment;
			if (align == Alignment.Center || align == Alignment.Far)
			{
				//align vertically
				_lineCount = LineCount;
				Rectangle r = TextBox.ClientRectangle;
				int height = (_lineCount)*TextBox.Font.Height + 2;
				// Example: client height 100 with 2 lines of a 15-pixel font gives height 32 and
				// space 68. Far shifts the rectangle down 68 and Center shifts it down 34.
				// Overflowing text gets space 0 rather than an upward shift.
				int space = Math.Max(0, r.Height - height);
				switch (align)
				{
					case Alignment.Far:
						r.Offset(0, space);
						break;
					case Alignment.Center:
						r.Offset(0, space / 2);
						break;
					default:
						_lineCount = -1;
						break;
				}
				// The offset rectangle keeps its height, and EM_SETRECT makes it the edit
				// control's formatting area.
				SendMessage(this.Control.Handle, EM_SETRECT, IntPtr.Zero, ref r);
			}
		}

		protected int LineCount
		{
			get
			{
				// Reading Handle creates the window handle if it does not exist yet.
				return SendMessage(this.Control.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Handles tab key exit from the control when embedded into an XView
		/// </summary>
		internal class TextBoxWithTabHandling : TextBox
		{
			protected override bool IsInputKey(Keys keyData)
			{
				XView view = this.Parent as XView;
				// Returning true keeps the key inside the text box; otherwise the view decides
				// whether the key is input.
				if (view != null && view.HandleElementFocus)
				{
					switch (keyData)
					{
						case Keys.Tab:
						case Keys.Shift | Keys.Tab:
							if (!this.AcceptsTab)
								return view.IsInputKey(this, keyData);
							break;
						case Keys.Enter:
							if(!this.AcceptsReturn)
								return view.IsInputKey(this, keyData);
							break;
						case Keys.Control | Keys.Enter:
							// In a multiline box Ctrl+Enter is always treated as input, without
							// asking the view.
							if (this.Multiline)
								return true;
							break;
						case Keys.Escape:
							return view.IsInputKey(this, keyData);
					}
				}
				return base.IsInputKey(keyData);
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				TextBoxElement xb = this.Tag as TextBoxElement;
				if (xb != null)
					xb.OnKeyDown(e);
				// The element's handler runs first; then Tab is suppressed when it isn't accepted,
				// so no tab character is typed.
				if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Tab | Keys.Shift))
				{
					if (!this.AcceptsTab)
						e.SuppressKeyPress = true;
				}
				base.OnKeyDown(e);
			}

			protected override void OnKeyPress(KeyPressEventArgs e)
			{
				TextBoxElement xb = this.Tag as TextBoxElement;
				if (xb != null)
					xb.OnKeyPress(e);
				base.OnKeyPress(e);
			}

			protected override void OnKeyUp(KeyEventArgs e)
			{
				TextBoxElement xb = this.Tag as TextBoxElement;
				if (xb != null)
					xb.OnKeyUp(e);
				base.OnKeyUp(e);
			}
		}

		#endregion TextBox specific code
	}

	#endregion TextBoxElement
}
