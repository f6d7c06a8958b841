/*
 * Supplies system-color defaults for the bar and thumb of C1RangeSlider in normal, hot, pressed
 * and disabled states. It applies them three ways: directly onto Styles in SetRangeSliderStyle, by
 * dotted property path through VsrHelper in ResetProperties and UpdateProperties, and as an
 * equality test in PropertyHasStyleValue. Every path reads the same properties, so changing a
 * color getter changes all of them together. The thumb brush checks pressed before hot.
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
		#region ** RangeSlider

		internal class RangeSlider : VsrSystem.Base, IVsrRangeSlider
		{
			#region ** IVsrRangeSlider

			public Color BarBackColor
			{
				get { return SystemColors.Control; }
			}
			public Color BarBorderColor
			{
				get { return SystemColors.WindowFrame; }
			}
			public Color BarDisabledBackColor
			{
				get { return SystemColors.Control; }
			}
			public Color BarDisabledBorderColor
			{
				get { return SystemColors.ControlDark; }
			}
			/// <summary>
			/// Color.Empty is what gets written to and compared against SelectedAreaColor.
			/// </summary>
			public Color BarSelectedAreaColor
			{
				get { return Color.Empty; }
			}
			public Color ThumbBackColor
			{
				get { return SystemColors.Control; }
			}
			public Color ThumbBorderColor
			{
				get { return SystemColors.WindowFrame; }
			}

			/// <summary>
			/// Hot and pressed thumbs share the Highlight border and differ only in their fill:
			/// GradientInactiveCaption when hot, GradientActiveCaption when pressed.
			/// </summary>
			public Color ThumbHotBackColor
			{
				get { return SystemColors.GradientInactiveCaption; }
			}

			public Color ThumbHotBorderColor
			{
				get { return SystemColors.Highlight; }
			}

			public Color ThumbPressedBackColor
			{
				get { return SystemColors.GradientActiveCaption; }
			}

			public Color ThumbPressedBorderColor
			{
				get { return SystemColors.Highlight; }
			}

			public Color ThumbDisabledBackColor
			{
				get { return SystemColors.Control; }
			}

			public Color ThumbDisabledBorderColor
			{
				get { return SystemColors.ControlDark; }
			}

			/// <summary>
			/// These two values are written to ThumbStyle.CornerRadius and ThumbStyle.Padding and
			/// compared in PropertyHasStyleValue the same way as the colors.
			/// </summary>
			public int ThumbCornerRadius
			{
				get { return 0; }
			}

			public Padding ThumbPadding
			{
				get { return Padding.Empty; }
			}

			/// <summary>
			/// Sets each value directly. After each back color it sets, it clears the matching
			/// _useVisualStyle flag, so the flag ends false even if the color setter changes it.
			/// Border colors have no such flag here.
			/// </summary>
			public void SetRangeSliderStyle(C1RangeSlider rangeSlider)
			{
				rangeSlider.Styles.BarStyle.BackColor = this.BarBackColor;
				rangeSlider.Styles.BarStyle.BorderColor = this.BarBorderColor;
				rangeSlider.Styles.BarStyle._useVisualStyleBackColor = false;
				rangeSlider.Styles.BarStyle.DisabledBackColor = this.BarDisabledBackColor;
				rangeSlider.Styles.BarStyle.DisabledBorderColor = this.BarDisabledBorderColor;
				rangeSlider.Styles.BarStyle._useVisualStyleDisabledBackColor = false;
				rangeSlider.Styles.BarStyle.SelectedAreaColor = this.BarSelectedAreaColor;
				
				rangeSlider.Styles.ThumbStyle.BackColor = this.ThumbBackColor;
				rangeSlider.Styles.ThumbStyle.BorderColor = this.ThumbBorderColor;
				rangeSlider.Styles.ThumbStyle._useVisualStyleBackColor = false;
				rangeSlider.Styles.ThumbStyle.HotBackColor = this.ThumbHotBackColor;
				rangeSlider.Styles.ThumbStyle.HotBorderColor = this.ThumbHotBorderColor;
				rangeSlider.Styles.ThumbStyle._useVisualStyleHotBackColor = false;
				rangeSlider.Styles.ThumbStyle.PressedBackColor = this.ThumbPressedBackColor;
				rangeSlider.Styles.ThumbStyle.PressedBorderColor = this.ThumbPressedBorderColor;
				rangeSlider.Styles.ThumbStyle._useVisualStylePressedBackColor = false;
				rangeSlider.Styles.ThumbStyle.DisabledBackColor = this.ThumbDisabledBackColor;
				rangeSlider.Styles.ThumbStyle.DisabledBorderColor = this.ThumbDisabledBorderColor;
				rangeSlider.Styles.ThumbStyle._useVisualStyleDisabledBackColor = false;
				rangeSlider.Styles.ThumbStyle.CornerRadius = this.ThumbCornerRadius;
				rangeSlider.Styles.ThumbStyle.Padding = this.ThumbPadding;
			}
			/// <summary>
			/// Returns the shared SystemBrushes.Control whatever the rect, enabled state and angle.
			/// System brushes belong to the framework, so callers must not dispose them.
			/// </summary>
			public Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle)
			{
				return SystemBrushes.Control;
			}

			/// <summary>
			/// Pressed wins over hot: pressed=true with hot=true yields GradientActiveCaption. With
			/// both false the result is Control, whether enabled or not.
			/// </summary>
			public Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
			{
				if (pressed) return SystemBrushes.GradientActiveCaption;
				else if (hot) return SystemBrushes.GradientInactiveCaption;
				return SystemBrushes.Control;
			}
			#endregion

			#region ** misc
			/// <summary>
			/// Sends the same 15 name/value pairs as UpdateProperties. The names are dotted paths
			/// into the slider's Styles object.
			/// </summary>
			public override void ResetProperties(object target)
			{
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("Styles.BarStyle.BackColor", BarBackColor),
					new VsrHelper.NameValue("Styles.BarStyle.BorderColor", BarBorderColor),
					new VsrHelper.NameValue("Styles.BarStyle.DisabledBackColor", BarDisabledBackColor),
					new VsrHelper.NameValue("Styles.BarStyle.DisabledBorderColor", BarDisabledBorderColor),
					new VsrHelper.NameValue("Styles.BarStyle.SelectedAreaColor", BarSelectedAreaColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.BackColor", ThumbBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.BorderColor", ThumbBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.HotBackColor", ThumbHotBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.HotBorderColor", ThumbHotBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.PressedBackColor", ThumbPressedBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.PressedBorderColor", ThumbPressedBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBackColor", ThumbDisabledBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBorderColor", ThumbDisabledBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.CornerRadius", ThumbCornerRadius),
					new VsrHelper.NameValue("Styles.ThumbStyle.Padding", ThumbPadding)
				);
			}

			/// <summary>
			/// Any path added here also needs an entry in StyledProperties and a case in
			/// PropertyHasStyleValue, or the three will disagree.
			/// </summary>
			public override void UpdateProperties(object target)
			{
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("Styles.BarStyle.BackColor", BarBackColor),
					new VsrHelper.NameValue("Styles.BarStyle.BorderColor", BarBorderColor),
					new VsrHelper.NameValue("Styles.BarStyle.DisabledBackColor", BarDisabledBackColor),
					new VsrHelper.NameValue("Styles.BarStyle.DisabledBorderColor", BarDisabledBorderColor),
					new VsrHelper.NameValue("Styles.BarStyle.SelectedAreaColor", BarSelectedAreaColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.BackColor", ThumbBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.BorderColor", ThumbBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.HotBackColor", ThumbHotBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.HotBorderColor", ThumbHotBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.PressedBackColor", ThumbPressedBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.PressedBorderColor", ThumbPressedBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBackColor", ThumbDisabledBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBorderColor", ThumbDisabledBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.CornerRadius", ThumbCornerRadius),
					new VsrHelper.NameValue("Styles.ThumbStyle.Padding", ThumbPadding)
				);
			}

			/// <summary>
			/// A path listed here with no case in the switch below would never be reported as
			/// holding its style value.
			/// </summary>
			public override string[] StyledProperties
			{
				get
				{
					return new string[]
					{
						"Styles.BarStyle.BackColor", "Styles.BarStyle.BorderColor", "Styles.BarStyle.DisabledBackColor",
						"Styles.BarStyle.DisabledBorderColor", "Styles.BarStyle.SelectedAreaColor",
						"Styles.ThumbStyle.BackColor", "Styles.ThumbStyle.BorderColor", "Styles.ThumbStyle.HotBackColor",
						"Styles.ThumbStyle.HotBorderColor", "Styles.ThumbStyle.PressedBackColor", "Styles.ThumbStyle.PressedBorderColor",
						"Styles.ThumbStyle.DisabledBackColor", "Styles.ThumbStyle.DisabledBorderColor",
						"Styles.ThumbStyle.CornerRadius", "Styles.ThumbStyle.Padding"
					};
				}
			}

			/// <summary>
			/// value is cast to the property's own type, so a value of any other type throws
			/// InvalidCastException. Padding equality compares all four sides, so Padding.Empty
			/// matches ThumbPadding and Padding(1) does not.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value)
			{
				switch (name)
				{
					case "Styles.BarStyle.BackColor":
						return (Color)value == this.BarBackColor;
					case "Styles.BarStyle.BorderColor":
						return (Color)value == this.BarBorderColor;
					case "Styles.BarStyle.DisabledBackColor":
						return (Color)value == this.BarDisabledBackColor;
					case "Styles.BarStyle.DisabledBorderColor":
						return (Color)value == this.BarDisabledBorderColor;
					case "Styles.BarStyle.SelectedAreaColor":
						return (Color)value == this.BarSelectedAreaColor;
					case "Styles.ThumbStyle.BackColor":
						return (Color)value == this.ThumbBackColor;
					case "Styles.ThumbStyle.BorderColor":
						return (Color)value == this.ThumbBorderColor;
					case "Styles.ThumbStyle.HotBackColor":
						return (Color)value == this.ThumbHotBackColor;
					case "Styles.ThumbStyle.HotBorderColor":
						return (Color)value == this.ThumbHotBorderColor;
					case "Styles.ThumbStyle.PressedBackColor":
						return (Color)value == this.ThumbPressedBackColor;
					case "Styles.ThumbStyle.PressedBorderColor":
						return (Color)value == this.ThumbPressedBorderColor;
					case "Styles.ThumbStyle.DisabledBackColor":
						return (Color)value == this.ThumbDisabledBackColor;
					case "Styles.ThumbStyle.DisabledBorderColor":
						return (Color)value == this.ThumbDisabledBorderColor;
					case "Styles.ThumbStyle.CornerRadius":
						return (int)value == this.ThumbCornerRadius;
					case "Styles.ThumbStyle.Padding":
						return (Padding)value == this.ThumbPadding;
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
