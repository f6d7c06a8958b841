/*
 * System-style renderer for C1Label. It draws no themed text and paints a solid border in the
 * label's BorderColor. It also states which label properties the system style owns and which
 * values count as their styled defaults. The border methods are virtual, and the CheckBox renderer
 * overrides them.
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
		#region ** Label
		internal class Label : VsrSystem.Base, IVsrLabel
		{
			Color IVsrLabel.DefaultBorderColor
			{
				get { return Color.Empty; }
			}
			public void DrawThemedText(C1Label lbl, Graphics g) { }

			/// <summary>
			/// Only FixedSingle reports a drawable border, although DrawBorder itself paints for
			/// any style other than None.
			/// </summary>
			public virtual bool CanDrawBorder(System.Windows.Forms.Control lbl)
			{
				return (((C1Label)lbl).BorderStyle == BorderStyle.FixedSingle);
			}
			public virtual void DrawBorder(System.Windows.Forms.Control lbl, Graphics g, Rectangle rect)
			{
				if (((C1Label)lbl).BorderStyle != BorderStyle.None)
				{
					ControlPaint.DrawBorder(g, rect, ((C1Label)lbl).BorderColor, ButtonBorderStyle.Solid);
				}
			}

			public bool IsStyledDisabledColor { get { return false; } }

			public bool OnWmEnable(System.Windows.Forms.Control lbl, ref Message m)
			{
				return false;
			}
			#region ** IVisualStyleRenderer
			public override string[] StyledProperties
			{
				get
				{
					return new string[] { "BorderStyle", "BackColor", "ForeColor", "BorderColor" };
				}
			}
			/// <summary>
			/// Uses VsrHelper to set, by name, BackColor, ForeColor and BorderColor to Color.Empty
			/// and BorderStyle to None.
			/// </summary>
			public override void UpdateProperties(object target)
			{
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BackColor", Color.Empty),
					new VsrHelper.NameValue("ForeColor", Color.Empty),
					new VsrHelper.NameValue("BorderStyle", BorderStyle.None),
					new VsrHelper.NameValue("BorderColor", Color.Empty)
				);
			}
			/// <summary>
			/// BorderColor has no case here, so it falls to the default and yields false.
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
