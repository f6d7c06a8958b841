/*
 * System-style renderer for C1CheckBox, built on the Label renderer. It widens border handling to
 * any BorderStyle other than None and draws an inset border for any style other than FixedSingle.
 * UpdateProperties writes system defaults straight onto the checkbox, assigning only the values
 * that differ. Drawing the check button itself is an empty method.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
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
		#region ** CheckBox

		internal class CheckBox : VsrSystem.Label, IVsrCheckBox
		{
			#region IVsrCheckBox
			public bool StyledButtons
			{
				get { return false; }
			}

			public void DrawButton(Graphics g, ButtonBase btn, bool hot, CheckState state, IVsrButton btnRenderer)
			{}
			#endregion

			#region ** IVsrLabel

			public override bool CanDrawBorder(System.Windows.Forms.Control lbl)
			{
				return ((C1CheckBox)lbl).BorderStyle != BorderStyle.None;
			}

			public override void DrawBorder(System.Windows.Forms.Control lbl, Graphics g, Rectangle rect)
			{
				C1CheckBox c1cb = (C1CheckBox)lbl;
				ButtonBorderStyle bbs = (c1cb.BorderStyle == BorderStyle.FixedSingle) ? ButtonBorderStyle.Solid : ButtonBorderStyle.Inset;
				if (c1cb.BorderStyle != BorderStyle.None)
				{
					Color clr = c1cb.BorderColor;
					// A Transparent or Empty border color falls back to BackColor, so the border
					// is always drawn in a concrete color.
					if (c1cb.BorderColor == Color.Transparent || c1cb.BorderColor == Color.Empty)
					{
						clr = c1cb.BackColor;
					}
					ControlPaint.DrawBorder(g, rect, clr, bbs);
				}
			}

			#endregion
			#region ** IVisualStyleRenderer
			public override string[] StyledProperties
			{
				get
				{
					return new string[] { "BorderStyle", "BackColor", "ForeColor", "BorderColor", "Padding" };
				}
			}
			public override void UpdateProperties(object target)
			{
				// The cast requires a C1CheckBox. Padding.All is -1 when the sides differ, so
				// mixed padding also gets reset to Padding.Empty.
				C1CheckBox tbox = (C1CheckBox)target;
				if (tbox.BorderStyle != BorderStyle.None)
					tbox.BorderStyle = BorderStyle.None;
				if (tbox.BackColor != SystemColors.Control)
					tbox.BackColor = SystemColors.Control;
				if (tbox.ForeColor != SystemColors.ControlText)
					tbox.ForeColor = SystemColors.ControlText;
				if (tbox.BorderColor != Color.Empty)
					tbox.BorderColor = Color.Empty;
				if (tbox.Padding.All != 0)
					tbox.Padding = Padding.Empty;
			}
			/// <summary>
			/// BorderColor is listed in StyledProperties but has no case, so it yields false. For
			/// Padding, All is 0 only when all four sides are 0.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value)
			{
				switch (name)
				{
					case "BorderStyle":
						return (BorderStyle)value == BorderStyle.None;
					case "BackColor":
						return (Color)value == SystemColors.Control;
					case "ForeColor":
						return (Color)value == SystemColors.ControlText;
					case "Padding":
						return ((Padding)value).All == 0;
					default:
						return false;
				}
			}
			#endregion
		}
		#endregion
	}
#endregion
}
