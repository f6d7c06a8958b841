/*
 * Hosts an editable text box for an XInputElement owner, using a TextBox subclass that routes
 * context-menu and clipboard window messages to handlers. Layout sizes the element from a fixed
 * sample string, ApplyStyle copies colors, font and alignment onto the control, and focus and
 * mouse events drive the hot and pressed flags.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZo
{
	internal partial class InputTextBoxElement : TextBoxElement
	{
		private XInputElement _owner;
		private static readonly string _measuringString = "00000000";

		internal InputTextBoxElement(XInputElement owner)
		{
			this._owner = owner;
			this.HitTestable = true;
		}

		protected override TextBox CreateTextBoxControl()
		{
			return new InputTextBoxElement.TextBoxWithTabHandlingAndCustomCopyPaste();
		}

		internal void SelectAll()
		{
			if (base.Visible)
			{
				base.TextBox.SelectAll();
			}
		}

		internal void FocusAndSelectAll()
		{
			// Both selection helpers do nothing while the element is hidden.
			if (base.Visible)
			{
				base.TextBox.Focus();
				base.TextBox.SelectAll();
			}
		}

		public override void Layout(Graphics g)
		{
			if (base.IsDirty)
			{
				if (base.AutoSize)
				{
					Style renderStyle = this.RenderStyle;
					Rectangle r = Rectangle.Empty;
					// Measures eight zeros rather than the current text, so the auto size does not
					// change as the user types; the result is then grown by the render style
					// through Inflate.
					r.Size = base.Measure(renderStyle, g, InputTextBoxElement._measuringString);
					r = renderStyle.Inflate(r);
					base.SetSize(r.Size);
				}
				base.SetDirty(false);
			}
			this.ApplyStyle();
		}

		public override void UpdateControlBounds()
		{
			bool flag = base.Control.Parent != null;
			base.UpdateControlBounds();
			// Focuses the text box only when this call attached it to a parent while the owner
			// already had focus.
			if (this._owner.Focused && !flag && base.Control.Parent != null)
			{
				base.Control.Focus();
			}
		}

		public override void ApplyStyle()
		{
			if (base.TextBox != null)
			{
				// Forces full alpha on both colors and keeps their RGB values, because a WinForms
				// TextBox rejects a non-opaque BackColor.
				base.TextBox.ForeColor = Color.FromArgb(255, Element.GetForeColor(this, false));
				Style renderStyle = base.GetRenderStyle();
				if (renderStyle != null)
				{
					base.TextBox.BackColor = Color.FromArgb(255, renderStyle.BackColor);
				}
				base.TextBox.Font = Element.GetFont(this);
				base.UpdateAlignment();
			}
		}

		public override void OnGotFocus(EventArgs e)
		{
			// Repaints only if SetFlags reports the hot flag changed and the style defines a Hot
			// variant.
			if (!base.IsHot && base.SetFlags(ElementFlags.Hot, true) && base.Style != null && base.Style.Hot != null)
			{
				base.Invalidate();
			}
			base.OnGotFocus(e);
		}

		public override void OnLostFocus(EventArgs e)
		{
			base.IsHot = (base.IsPressed = false);
		}

		public override void OnMouseEnter(EventArgs e)
		{
			base.IsHot = true;
		}

		public override void OnMouseLeave(EventArgs e)
		{
			base.IsHot = false;
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			// Restyles only when Enabled differs from the tested bit of the old flags.
			if (base.Enabled ^ (((int)oldFlags & 16) == 16))
			{
				this.ApplyStyle();
			}
		}

		private partial class TextBoxWithTabHandlingAndCustomCopyPaste : TextBoxWithTabHandling
		{
			private XInputElement Owner
			{
				get
				{
					// Reads the owning element back from Tag; a null Tag yields null.
					InputTextBoxElement inputTextBoxElement = (InputTextBoxElement)this.Tag;
					if (inputTextBoxElement == null)
					{
						return null;
					}
					return inputTextBoxElement._owner;
				}
			}

			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			protected override void WndProc(ref Message m)
			{
				switch (m.Msg)
				{
					case 123:
						// Each listed message goes to its handler; a true result consumes it,
						// anything else falls through to normal TextBox processing.
						if (this.HandleContextMenu((uint)((int)m.LParam)))
						{
							return;
						}
						break;
					case 768:
						if (this.HandleCut())
						{
							return;
						}
						break;

					case 769:
						if (this.HandleCopy())
						{
							return;
						}
						break;

					case 770:
						if (this.HandlePaste())
						{
							return;
						}
						break;

					case 771:
						if (this.HandleClear())
						{
							return;
						}
						break;
				}
				base.WndProc(ref m);
			}
		}
	}
}
