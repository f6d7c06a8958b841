/*
 * System-style renderer for C1TextBox. It supplies system default colors, tracks which text box
 * the mouse is over, and paints the border. FixedSingle gets a solid border. Fixed3D gets a
 * state-colored classic border unless the box reports a Win11 border; then the rectangle is filled
 * white and outlined, with four rounded corners for drop-down controls or top corners plus a
 * bottom line for others. Hot tracking relies on MouseEnter and MouseLeave calls, and an open
 * drop-down counts as focus.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using C1.Win.GaldaZo;
using C1.Util;
using C1.Util.Win;
using C1.Util.Licensing;

namespace C1.Win.GaldaZo
{
#region ** VsrSystem

	internal partial class VsrSystem
	{
		#region ** TextBox

		internal class TextBox : VsrSystem.Base, IVsrTextBox
		{

			#region ** construction, overrides

			#endregion

			#region ** IVsrTextBox

			Color IVsrTextBox.DefaultBackground
			{
				get { return SystemColors.Window; }
			}
			Color IVsrTextBox.DefaultForeground
			{
				get { return SystemColors.WindowText; }
			}
			Color IVsrTextBox.DefaultDisabledForeground
			{
				get { return SystemColors.GrayText; }
			}
			Color IVsrTextBox.DefaultBorderColor
			{
				get { return SystemColors.WindowFrame; }
			}
			/// <summary>
			/// Hot only when the box's form is the active form and the box is the one last passed
			/// to MouseEnter.
			/// </summary>
			public bool IsHot(C1.Win.GaldaZo.C1TextBox tbox)
			{
				if (tbox != null && tbox.FindForm() == Form.ActiveForm)
				{
					return (tbox == _mouseEnteredTextBox);
				}
				return false;
			}
			/// <summary>
			/// tbox must not be null. A drop-down control also counts as focused while its list is
			/// open.
			/// </summary>
			public bool IsFocused(C1.Win.GaldaZo.C1TextBox tbox)
			{
				bool focused = tbox.Focused;

				C1DropDownControl ddc = tbox as C1DropDownControl;
				if (ddc != null)
					focused |= ddc.DroppedDown;
				return focused;
			}
			public void SetCustomBackColor(Color color) { }

			public void SetCustomForeColor(Color color) { }

			public void SetCustomDisabledForeColor(Color color) { }

			public bool CanDrawBorder(C1.Win.GaldaZo.C1TextBox tbox)
			{
				return true;
			}

			public void DrawBorder(C1.Win.GaldaZo.C1TextBox tbox, Graphics g, Rectangle rect)
			{
				if (tbox.BorderStyle == BorderStyle.None)
					return;

				#region ** BorderStyle.FixedSingle
				if (tbox.BorderStyle == BorderStyle.FixedSingle)
				{
					ControlPaint.DrawBorder(g, rect, tbox.BorderColor, ButtonBorderStyle.Solid);
					return;
				}
				#endregion

				#region ** BorderStyle.Fixed3D
				// BorderStyle == Fixed3D
				if (!tbox.HasWin11Border())
				{
					// "classic" Windows
					if (!tbox.Enabled)
					{
						// Classic Fixed3D checks states in this order: disabled, focused, hot,
						// then the default WindowFrame color (drawn as ControlDarkDark), then the
						// box's own BorderColor.
						ControlPaint.DrawBorder(g, rect, SystemColors.ControlDark, ButtonBorderStyle.Solid);
					}
					else if (IsFocused(tbox))
					{
						ControlPaint.DrawBorder(g, rect, SystemColors.Highlight, ButtonBorderStyle.Solid);
					}
					else if (IsHot(tbox))
					{
						ControlPaint.DrawBorder(g, rect, SystemColors.WindowText, ButtonBorderStyle.Solid);
					}
					else if (tbox.BorderColor == SystemColors.WindowFrame)
					{
						ControlPaint.DrawBorder(g, rect, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
					}
					else
					{
						ControlPaint.DrawBorder(g, rect, tbox.BorderColor, ButtonBorderStyle.Solid);
					}
					return;
				}

				// In high contrast two nested rectangles are drawn: ControlDark outside and
				// ControlLight one pixel in.
				if (SystemInformation.HighContrast)
				{
					ControlPaint.DrawBorder(g, rect, SystemColors.ControlDark, ButtonBorderStyle.Solid);
					rect.Inflate(-1, -1);
					ControlPaint.DrawBorder(g, rect, SystemColors.ControlLight, ButtonBorderStyle.Solid);
				}
				else
				{
					Rectangle r = new Rectangle(0, 0, tbox.Bounds.Width - 1, tbox.Bounds.Height);
					using (SolidBrush sb = new SolidBrush(Color.White))
						g.FillRectangle(sb, rect);
					// The outline box is one pixel smaller than the bounds in each dimension, so
					// the right and bottom strokes stay inside. A 120x23 box gives (0,0,119,22).
					r = new Rectangle(0, 0, tbox.Bounds.Width - 1, tbox.Bounds.Height - 1);
					if (tbox is C1DropDownControl)
					{
						// Drop-down controls get four corners rounded with radius 2. The order is
						// disabled, focused, the default WindowFrame shown as gray 160, then the
						// custom color; there is no hot state on this path.
						using (GraphicsPath path = RoundedRectangle.Create(r, 2))
						{
							if (!tbox.Enabled)
							{
								using (Pen pen = new Pen(SystemColors.ControlDark))	g.DrawPath(pen, path);
							}
							else if (IsFocused(tbox))
							{
								using (Pen pen = new Pen(SystemColors.Highlight))	g.DrawPath(pen, path);
							}
							else if (tbox.BorderColor == SystemColors.WindowFrame)
							{
								using (Pen pen = new Pen(Color.FromArgb(160, 160, 160)))	g.DrawPath(pen, path);
							}
							else
							{
								using (Pen pen = new Pen(tbox.BorderColor))	g.DrawPath(pen, path);
							}
						}
					}
					else
					{
						// Other boxes get a light gray frame with only the top corners rounded.
						// When enabled, a bottom line follows. With rect.X 0, width 120 and bottom
						// 23, it is a 1 px gray line from (1,22) to (118,22), or a 2 px HotTrack
						// line from (0,22) to (120,22) when focused.
						using (GraphicsPath path = RoundedRectangle.Create(r, 2, RoundedRectangle.RectangleCorners.TopLeft | RoundedRectangle.RectangleCorners.TopRight))
						{
							using (Pen pen = new Pen(Color.FromArgb(236, 236, 236)))
								g.DrawPath(pen, path);
						}
						if (tbox.Enabled)
						{
							int w = 1;
							int x = 1;
							Color clr = Color.FromArgb(131, 131, 131);
							if (IsFocused(tbox))
							{
								w = 2;
								x = 0;
								clr = SystemColors.HotTrack;
							}
							using (Pen pen = new Pen(clr, w))
								g.DrawLine(pen, rect.X + x, rect.Bottom - 1, rect.Width - x * 2, rect.Bottom - 1);
						}
					}
				}
				#endregion
			}
			public void MouseEnter(C1.Win.GaldaZo.C1TextBox tbox)
			{
				_mouseEnteredTextBox = tbox;
			}

			/// <summary>
			/// Clears the tracked box whatever box is passed in.
			/// </summary>
			public void MouseLeave(C1.Win.GaldaZo.C1TextBox tbox)
			{
				_mouseEnteredTextBox = null;
			}
			public void FocusEnter(C1.Win.GaldaZo.C1TextBox tbox)
			{
			}

			public void FocusLeave(C1.Win.GaldaZo.C1TextBox tbox)
			{
			}
			#endregion

			#region ** IVisualStyleRenderer

			public bool IsStyledDisabledColor { get { return true; } }

			public override string[] StyledProperties
			{
				get
				{
					return new string[] { "BorderColor", "BorderStyle", "BackColor", "ForeColor", "DisabledForeColor" };
				}
			}
			/// <summary>
			/// BackColor depends on ReadOnly through GetDefaultBackColor.
			/// </summary>
			public override void ResetProperties(object target)
			{
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BorderColor", SystemColors.WindowFrame),
					new VsrHelper.NameValue("BorderStyle", BorderStyle.Fixed3D),
					new VsrHelper.NameValue("BackColor", GetDefaultBackColor(target as TextBoxBase)),
					new VsrHelper.NameValue("ForeColor", SystemColors.WindowText),
					new VsrHelper.NameValue("DisabledForeColor", SystemColors.GrayText)
				);
			}

			/// <summary>
			/// Returns early when the box's VisualStyle is System. Otherwise it assigns each
			/// property only when it differs.
			/// </summary>
			public override void UpdateProperties(object target)
			{
				C1.Win.GaldaZo.C1TextBox tbox = (C1.Win.GaldaZo.C1TextBox)target;
				if (tbox.VisualStyle == C1.Win.GaldaZo.VisualStyle.System)
					return;
				if (tbox.BorderStyle != BorderStyle.Fixed3D)
					tbox.BorderStyle = BorderStyle.Fixed3D;

				Color c = GetDefaultBackColor(tbox);
				if (tbox.BackColor != c)
					tbox.BackColor = c;
				if (tbox.ForeColor != SystemColors.WindowText)
					tbox.ForeColor = SystemColors.WindowText;
				if (tbox.DisabledForeColor != SystemColors.GrayText)
					tbox.DisabledForeColor = SystemColors.GrayText;
				if (tbox.BorderColor != SystemColors.WindowFrame)
					tbox.BorderColor = SystemColors.WindowFrame;
			}
			/// <summary>
			/// The styled BackColor depends on the target. A read-only TextBoxBase gives Control,
			/// and anything else, a non-TextBoxBase or null included, gives Window.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value)
			{
				switch (name)
				{
					case "BorderStyle":
						return (BorderStyle)value == BorderStyle.Fixed3D;
					case "BackColor":
						return (Color)value == GetDefaultBackColor(target as TextBoxBase);
					case "ForeColor":
						return (Color)value == SystemColors.WindowText;
					case "DisabledForeColor":
						return (Color)value == SystemColors.GrayText;
					case "BorderColor":
						return (Color)value == SystemColors.WindowFrame;
					default:
						return false;
				}
			}
			public bool OnWmEnable(C1.Win.GaldaZo.C1TextBox tbox, ref Message m)
			{
				m.Result = IntPtr.Zero;
				return true;
			}
			#endregion

			#region ** private
			/// <summary>
			/// ReadOnly=true yields Control; a null control or an editable one yields Window.
			/// </summary>
			private Color GetDefaultBackColor(TextBoxBase control)
			{
				if ((control != null) && control.ReadOnly)
					return SystemColors.Control;
				return SystemColors.Window;
			}
			/// <summary>
			/// A single field per renderer instance, so only one box at a time can be hot.
			/// </summary>
			private Control _mouseEnteredTextBox;
			#endregion
		}

		#endregion
	}

#endregion
}
