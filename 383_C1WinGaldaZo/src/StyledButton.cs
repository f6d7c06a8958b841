/*
 * System-style button renderer. It does not owner-draw and its DrawButton is empty; the one thing
 * it paints is the arrow of a split button's drop-down part. ResetProperties and UpdateProperties
 * both clear the colors and turn UseVisualStyleBackColor on.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using C1.Win.GaldaZo;
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Win;

namespace C1.Win.GaldaZo
{
#region ** VsrSystem

	internal partial class VsrSystem
	{
		internal class StyledButton : VsrSystem.Base, IVsrButton
		{
			#region ** IVisualStyleRenderer
			public override void ResetProperties(object target)
			{
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BackColor", Color.Empty),
					new VsrHelper.NameValue("ForeColor", Color.Empty),
					new VsrHelper.NameValue("UseVisualStyleBackColor", true)
				);
			}
			public override void UpdateProperties(object target)
			{
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BackColor", Color.Empty),
					new VsrHelper.NameValue("ForeColor", Color.Empty),
					new VsrHelper.NameValue("UseVisualStyleBackColor", true)
				);
			}
			public override string[] StyledProperties
			{
				get
				{
					return new string[] { "BackColor", "ForeColor", "UseVisualStyleBackColor" };
				}
			}
			/// <summary>
			/// Ignores value and reads the current property from target cast to Button, so any
			/// other target type throws. UseVisualStyleBackColor counts as styled when it is true.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value)
			{
				switch (name)
				{
					case "BackColor":
						return ((Button)target).BackColor == SystemColors.Control;
					case "ForeColor":
						return ((Button)target).ForeColor == SystemColors.ControlText;
					case "UseVisualStyleBackColor":
						return ((Button)target).UseVisualStyleBackColor;
					default:
						return false;
				}
			}
			#endregion

			#region ** IVsrButton

			public bool IsOwnerDraw
			{
				get { return false; }
			}
			public void DrawButton(Graphics g, ButtonBase btn, bool hot, bool pressed)
			{ }

			public void DrawDropDownPortion(
				Graphics g, Image img, Rectangle dropDownBounds, bool buttonHot, bool dropDownHot, bool pressed, bool enabled, bool rightToLeft
				)
			{
				// The arrow is ControlDarkDark when enabled and ControlDark when disabled, and it
				// is centred in dropDownBounds.
				Color c = SystemColors.ControlDarkDark;
				if (!enabled)
				{
					c = SystemColors.ControlDark;
				}
				DrawUtil.DrawDownArrow(g, dropDownBounds, c);
			}

			/// <summary>
			/// Width of the drop-down portion in pixels, as reported to callers.
			/// </summary>
			public int DropDownButtonWidth
			{
				get { return 20; }
			}

			#endregion
		}
	}
#endregion
}
