/*
 * System-style renderer for C1DbNavigator. It names four styled properties, sets them to their
 * defaults through VsrHelper, and paints the border with the shared DrawUtil.DrawBorder, using the
 * navigator's own BorderStyle and XpTheme.
 */
using System.Drawing;
using System.Drawing.Imaging;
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
		#region ** DbNavigator
		internal class DbNavigator : VsrSystem.Base, IVsrDbNavigator
		{
			public override void UpdateProperties(object target)
			{
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BorderStyle", BorderStyle.None),
					new VsrHelper.NameValue("ColorWhenHover", true),
					new VsrHelper.NameValue("BackColor", Color.Empty),
					new VsrHelper.NameValue("ForeColor", Color.Empty)
				);
			}
			public override string[] StyledProperties
			{
				get
				{
					return new string[] { "BorderStyle", "ColorWhenHover", "BackColor", "ForeColor" };
				}
			}
			/// <summary>
			/// BorderStyle and ColorWhenHover test the passed value, and ColorWhenHover counts as
			/// styled when true. BackColor and ForeColor read the target instead, which must be a
			/// C1DbNavigator.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value)
			{
				switch (name)
				{
					case "BorderStyle":
						return (BorderStyle)value == BorderStyle.None;
					case "ColorWhenHover":
						return (bool)value;
					case "BackColor":
						return ((C1DbNavigator)target).BackColor == SystemColors.Control;
					case "ForeColor":
						return ((C1DbNavigator)target).ForeColor == SystemColors.ControlText;
					default:
						return false;
				}
			}
			#region IVsrDbNavigator

			public void DrawBorder(C1DbNavigator dbnav)
			{
				DrawUtil.DrawBorder(dbnav, dbnav.BorderStyle, dbnav.XpTheme);
			}

			public Padding TextboxPadding
			{
				get { return Padding.Empty; }
			}
			#endregion
		}
		#endregion
	}
#endregion
}
