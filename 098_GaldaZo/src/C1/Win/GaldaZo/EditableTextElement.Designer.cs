using System;

namespace C1.Win.GaldaZo
{
	internal partial class EditableTextElement : C1.Framework.TextBoxElement
	{
		#region Fields
		private DropDownElement2 _owner;
		private static readonly string blank = "00000000";
		#endregion Fields

		#region Internals
		internal EditableTextElement(DropDownElement2 owner)
		{
			_owner = owner;
			HitTestable = true;
		}

		protected override System.Windows.Forms.TextBox CreateTextBoxControl()
		{
			return new TabHandlingTextBox();
		}

		internal void SelectAllText()
		{
			if (this.Visible)
			{
				TextBox.SelectAll();
			}
		}

		internal void FocusAndSelectAll()
		{
			if (this.Visible)
			{
				TextBox.Focus();
				TextBox.SelectAll();
			}
		}
		#endregion Internals

		#region Overrides

		public override void Layout(System.Drawing.Graphics g)
		{
			if (this.IsDirty)
			{
				if (this.AutoSize)
				{
					var rs = this.RenderStyle;
					var rc = System.Drawing.Rectangle.Empty;
					rc.Size = this.Measure(rs, g, blank, -1);
					rc = rs.Inflate(rc);
					this.SetSize(rc.Size);
				}
				this.SetDirty(false);
			}
			ApplyStyle();
		}

		public override void UpdateControlBounds()
		{
			bool parentWasNull = Control.Parent == null;
			base.UpdateControlBounds();
			if (_owner.Focused && parentWasNull && Control.Parent != null)
			{
				Control.Focus();
			}
		}

		public override void ApplyStyle()
		{
			if (this.TextBox != null)
			{
				this.TextBox.ForeColor = System.Drawing.Color.FromArgb(255, GetForeColor(this, false));
				C1.Framework.Style rs = this.GetRenderStyle();
				if (rs != null)
				{
					this.TextBox.BackColor = System.Drawing.Color.FromArgb(255, rs.BackColor);
				}
				this.TextBox.Font = GetFont(this);
				this.UpdateAlignment();
			}
		}

		public override void OnGotFocus(EventArgs a)
		{
			if (!this.IsHot)
			{
				if (this.SetFlags(ElementFlags.HotTracked, true))
				{
					if (this.Style != null && this.Style.Hot != null)
					{
						this.Invalidate();
					}
				}
			}
			base.OnGotFocus(a);
		}

		public override void OnLostFocus(EventArgs a)
		{
			this.IsHot = IsPressed = false;
		}

		public override void OnMouseEnter(EventArgs a)
		{
			this.IsHot = true;
		}

		public override void OnMouseLeave(EventArgs a)
		{
			this.IsHot = false;
		}

		protected override void OnStateChanged(ElementFlags a)
		{
			if (Enabled ^ (a & ElementFlags.Disabled) == ElementFlags.Disabled)
			{
				ApplyStyle();
			}
		}
		#endregion
		#region Types

		private partial class TabHandlingTextBox : TextBoxWithTabHandling
		{
			private const int WM_CONTEXTMENU = 0x007B;
			private const int WM_CUT = 0x0300;
			private const int WM_COPY = 0x0301;
			private const int WM_PASTE = 0x0302;
			private const int WM_CLEAR = 0x0303;

			private DropDownElement2 Owner
			{
				get
				{
					EditableTextElement element = (EditableTextElement)Tag;
					return element == null ? null : element._owner;
				}
			}

			[System.Security.Permissions.SecurityPermission(
				  System.Security.Permissions.SecurityAction.LinkDemand,
				  Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
			protected override void WndProc(ref System.Windows.Forms.Message m)
			{
				switch (m.Msg)
				{
					case WM_CONTEXTMENU:
						if (HandleContextMenu((uint)(int)m.LParam))
						{
							return;
						}
						break;
					case WM_PASTE:
						if (HandlePaste())
						{
							return;
						}
						break;
					case WM_CLEAR:
						if (HandleClear())
						{
							return;
						}
						break;
					case WM_CUT:
						if (HandleCut())
						{
							return;
						}
						break;
					case WM_COPY:
						if (HandleCopy())
						{
							return;
						}
						break;
				}
				base.WndProc(ref m);
			}
		}
		#endregion
	}

}
