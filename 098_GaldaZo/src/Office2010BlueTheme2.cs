/*
 * Supplies the Office 2010 Blue variant of ButtonStyleBase by copying values out of the owning
 * ControlTheme instead of keeping its own palette. The Initialize and Populate overrides fill
 * state passed in by the caller: defaults, color slots, and one appearance per button state for
 * each button type. Every color property answers Color.Empty. Fill and thumb brushes come from the
 * owner's scrollbar painters. Owner is read on each call, so results follow the theme's current
 * values.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.GaldaZo;

internal class Office2010BlueTheme2 : ButtonStyleBase
{
	internal Office2010BlueTheme2(ControlTheme theme) : base(theme)
	{
	}

	#region Style specifics

	public override VisualStyle Style
	{
		get
		{
			return VisualStyle.Office2010Blue;
		}
	}

	#endregion

	#region Initialization

	/// <summary>
	/// Reads Owner without a null check, so the owner must already be assigned; each of the five
	/// Palette states is copied from the same-named state of Owner.Underline.
	/// </summary>
	protected override void InitializeDefaults()
	{
		Thickness = Owner.Corners;
		IsHovered = Owner.ShowFocusBorder;
		IsPressed = Owner.RoundedCorners;
		FrameColor = Owner.FocusBorderColor;
		IsFocused = Owner.Underline.Visible;
		Palette.Normal = Owner.Underline.Normal;
		Palette.Hot = Owner.Underline.Hot;
		Palette.Pressed = Owner.Underline.Pressed;
		Palette.Disabled = Owner.Underline.Disabled;
		Palette.Focused = Owner.Underline.Focused;
	}

	protected override void PopulateSlotColors(Dictionary<ButtonStyleBase.ColorSlot, ButtonStyleBase.ButtonColors> colors)
	{
		// With no owner the method returns early and the dictionary keeps whatever entries it
		// already had.
		if (Owner == null)
			return;

		// All four slots come from Owner.Primary: Primary from its Default state, Secondary from
		// Hot, Highlight from Readonly and Accent from Disabled, each given as back, border and
		// fore color.
		ControlTheme.StateSet primary = Owner.Primary;
		colors[ButtonStyleBase.ColorSlot.Primary] = new ButtonStyleBase.ButtonColors(primary.Default.BackColor, primary.Default.BorderColor, primary.Default.ForeColor);
		colors[ButtonStyleBase.ColorSlot.Secondary] = new ButtonStyleBase.ButtonColors(primary.Hot.BackColor, primary.Hot.BorderColor, primary.Hot.ForeColor);
		colors[ButtonStyleBase.ColorSlot.Highlight] = new ButtonStyleBase.ButtonColors(primary.Readonly.BackColor, primary.Readonly.BorderColor, primary.Readonly.ForeColor);
		colors[ButtonStyleBase.ColorSlot.Accent] = new ButtonStyleBase.ButtonColors(primary.Disabled.BackColor, primary.Disabled.BorderColor, primary.Disabled.ForeColor);
	}

	/// <summary>
	/// Writes one ButtonAppearance for each of five button states, each built from a single
	/// StateSet entry. Indexer assignment replaces any entry already present rather than throwing.
	/// Hover and Disabled both read the Default entry, so they get equal appearances.
	/// </summary>
	private void PopulateFromStateSet(Dictionary<ButtonStyleBase.ButtonState, ButtonStyleBase.ButtonAppearance> appearances, ControlTheme.StateSet states)
	{
		appearances[ButtonStyleBase.ButtonState.Normal] = new ButtonStyleBase.ButtonAppearance
		{
			ForeColor = states.Disabled.TextColor,
			HighlightColor = states.Disabled.HighlightColor,
			BackColor = states.Disabled.ForeColor,
			Outline = states.Disabled.Background,
			FocusColor = states.Disabled.BackColor
		};
		appearances[ButtonStyleBase.ButtonState.Hover] = new ButtonStyleBase.ButtonAppearance
		{
			ForeColor = states.Default.TextColor,
			HighlightColor = states.Default.HighlightColor,
			BackColor = states.Default.ForeColor,
			Outline = states.Default.Background,
			FocusColor = states.Default.BackColor
		};
		appearances[ButtonStyleBase.ButtonState.Disabled] = new ButtonStyleBase.ButtonAppearance
		{
			ForeColor = states.Default.TextColor,
			HighlightColor = states.Default.HighlightColor,
			BackColor = states.Default.ForeColor,
			Outline = states.Default.Background,
			FocusColor = states.Default.BackColor
		};
		appearances[ButtonStyleBase.ButtonState.Focused] = new ButtonStyleBase.ButtonAppearance
		{
			ForeColor = states.Hot.TextColor,
			HighlightColor = states.Hot.HighlightColor,
			BackColor = states.Hot.ForeColor,
			Outline = states.Hot.Background,
			FocusColor = states.Hot.BackColor
		};
		appearances[ButtonStyleBase.ButtonState.Checked] = new ButtonStyleBase.ButtonAppearance
		{
			ForeColor = states.HotPressed.TextColor,
			HighlightColor = states.HotPressed.HighlightColor,
			BackColor = states.HotPressed.ForeColor,
			Outline = states.HotPressed.Background,
			FocusColor = states.HotPressed.BackColor
		};
	}

	/// <summary>
	/// Normal buttons use the owner's Buttons state set, not Primary.
	/// </summary>
	protected override void PopulateNormalButtons(Dictionary<ButtonStyleBase.ButtonState, ButtonStyleBase.ButtonAppearance> appearances)
	{
		PopulateFromStateSet(appearances, Owner.Buttons);
	}

	protected override void PopulateButtons(Dictionary<ButtonStyleBase.ButtonState, ButtonStyleBase.ButtonAppearance> appearances, ButtonType type)
	{
		// Only Accent and Subtle have their own state sets; any other ButtonType value falls back
		// to Primary.
		switch (type)
		{
			case ButtonType.Accent:
				PopulateFromStateSet(appearances, Owner.Accent);
				return;
			case ButtonType.Subtle:
				PopulateFromStateSet(appearances, Owner.Subtle);
				return;
			default:
				PopulateFromStateSet(appearances, Owner.Primary);
				return;
		}
	}

	/// <summary>
	/// Leaves the passed colors untouched, so this style contributes no border colors.
	/// </summary>
	protected override void InitializeBorder(ButtonStyleBase.ColorPair colors)
	{
	}

	#endregion

	#region properties

	/// <summary>
	/// Reports no gradient, even though the two brush methods below can return a
	/// LinearGradientBrush made by the owner's painters.
	/// </summary>
	internal override bool HasGradient
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// This and every color override after it return Color.Empty, whose IsEmpty is true, so this
	/// style supplies no fixed color of its own.
	/// </summary>
	internal override Color HoverBackColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color PressedBackColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color DisabledBackColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color HoverBorderColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color PressedBorderColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color DisabledBorderColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color FocusBorderColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color TextColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color HoverTextColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color PressedTextColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color DisabledTextColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color TrackColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color ThumbColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color ThumbHoverColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color ThumbPressedColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color TickColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color ShadowColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color HighlightColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color GlyphColor
	{
		get
		{
			return Color.Empty;
		}
	}

	internal override Color SeparatorColor
	{
		get
		{
			return Color.Empty;
		}
	}

	/// <summary>
	/// An item height of 0 and a Padding of 0 on all sides add no size from this style.
	/// </summary>
	internal override int ItemHeight
	{
		get
		{
			return 0;
		}
	}

	internal override ThumbType ThumbStyle
	{
		get
		{
			return ThumbType.Rectangle;
		}
	}

	internal override Padding ContentPadding
	{
		get
		{
			return new Padding(0);
		}
	}

	#endregion

	#region brushes

	/// <summary>
	/// Picks the track painter by selection and returns null when the owner has none; otherwise the
	/// painter builds a brush for bounds. When borderSize is 0 and the brush's runtime type name is
	/// exactly LinearGradientBrush, its transform is reset to identity, dropping any transform the
	/// painter set. Other brush types are returned as built.
	/// </summary>
	internal override Brush CreateFillBrush(Rectangle bounds, bool selected, int borderSize)
	{
		BackgroundPainter painter = selected
			? Owner.Scrollbar.TrackSelected.Background
			: Owner.Scrollbar.Track.Background;
		if (painter == null)
			return null;

		Brush brush = painter.CreateBrush(bounds);
		if (brush != null && brush.GetType().ToString() == "System.Drawing.Drawing2D.LinearGradientBrush" && borderSize == 0)
			((LinearGradientBrush)brush).ResetTransform();
		return brush;
	}

	internal override Brush CreateButtonBrush(Rectangle bounds, bool selected, bool pressed, bool active, int borderSize)
	{
		BackgroundPainter painter;
		// The checks run in priority order: pressed beats selected, and selected beats inactive.
		// With pressed=true and selected=true, ThumbPressed is used. With all three false,
		// ThumbInactive is used. Only an active, unselected, unpressed thumb gets Thumb.
		if (pressed)
			painter = Owner.Scrollbar.ThumbPressed.Background;
		else if (selected)
			painter = Owner.Scrollbar.ThumbSelected.Background;
		else if (!active)
			painter = Owner.Scrollbar.ThumbInactive.Background;
		else
			painter = Owner.Scrollbar.Thumb.Background;
		if (painter == null)
			return null;

		Brush brush = painter.CreateBrush(bounds);
		// Applies the same zero-border gradient reset as CreateFillBrush, here to the chosen thumb
		// brush.
		if (brush != null && brush.GetType().ToString() == "System.Drawing.Drawing2D.LinearGradientBrush" && borderSize == 0)
			((LinearGradientBrush)brush).ResetTransform();
		return brush;
	}

	#endregion
}
