/*
 * Builds a tree of drawing settings for one themed element by reading named keys from a
 * ThemeProxy. Each nested type appends its own suffixes to the element prefix it receives, so one
 * prefix fans out into paths such as prefix + "Accent\\" + "Hot\\" + "ForeColor". Every read
 * passes a fallback, which lets a theme leave keys out. Create and CreatePair wrap a theme holder
 * object in a proxy before any of this runs.
 */
using System.Drawing;

#nullable disable

internal class VisualStyle2
{
	/// <summary>
	/// A null holder sets both outputs to null rather than throwing, so callers must null-check the
	/// style before use; otherwise one proxy is created and handed to the style.
	/// </summary>
	public static void Create(object themeCoreHolder, string element, out ThemeProxy renderer, out VisualStyle2 output)
	{
		if( themeCoreHolder == null )
		{
			renderer = null;
			output = null;
		}
		else
		{
			renderer = new ThemeProxy(themeCoreHolder);
			output = new VisualStyle2(renderer, element);
		}
	}

	/// <summary>
	/// Both styles share the one proxy, so the main and drop-down element are read from the same
	/// holder; a null holder nulls all three outputs.
	/// </summary>
	public static void CreatePair(object themeCoreHolder, string element, string dropDownElement, out ThemeProxy renderer, out VisualStyle2 output, out VisualStyle2 dropDownOutput)
	{
		if( themeCoreHolder == null )
		{
			renderer = null;
			output = null;
			dropDownOutput = null;
		}
		else
		{
			renderer = new ThemeProxy(themeCoreHolder);
			output = new VisualStyle2(renderer, element);
			dropDownOutput = new VisualStyle2(renderer, dropDownElement);
		}
	}

	/// <summary>
	/// No separator is inserted between element and the first suffix, so the caller's prefix must
	/// already end with whatever separator the keys need.
	/// </summary>
	internal VisualStyle2(ThemeProxy renderer, string element)
	{
		// The font key is checked first so that a missing font falls back to a new 8-point Segoe
		// UI font, created once per style.
		if( renderer.HasValue(element + "Font" ) )
			Font = renderer.GetFont(element + "Font");
		else
			Font = new Font("Segoe UI", 8f );
		Corners = renderer.GetInt(element + "Corners", 0);
		RoundedCorners = renderer.GetBool(element + "RoundedCorners", false);
		ShowFocusBorder = renderer.GetBool(element + "ShowFocusBorder", false);
		FocusBorderColor = renderer.GetColor(element + "FocusBorderColor", SystemColors.WindowFrame);
		Underline = new UnderlineStyle(renderer, element + "Underline\\");
		// Base reads its state folders directly under the prefix, while Accent, Subtle and Buttons
		// read them one folder deeper; for prefix "P\\", Base's hot fore color is
		// "P\\Hot\\ForeColor" and Accent's is "P\\Accent\\Hot\\ForeColor".
		Base = new StateSet(renderer, element);
		Accent = new StateSet(renderer, element + "Accent\\");
		Subtle = new StateSet(renderer, element + "Subtle\\");
		Buttons = new StateSet(renderer, element + "Buttons\\");
		// The scroll bar reads its Bar and Thumb folders directly under the same prefix as Base.
		ScrollBar = new ScrollBarStyle(renderer, element);
	}

	public Font Font { get; set; }
	public int Corners { get; set; }
	public bool RoundedCorners { get; set; }
	public UnderlineStyle Underline { get; set; }
	public bool ShowFocusBorder { get; set; }
	public Color FocusBorderColor { get; set; }
	public StateSet Base { get; set; }
	public StateSet Accent { get; set; }
	public StateSet Subtle { get; set; }
	public StateSet Buttons { get; set; }
	public ScrollBarStyle ScrollBar { get; set; }

	internal class StateSet
	{
		internal StateSet(ThemeProxy renderer, string element)
		{
			// Each state reads an independent copy of the five color keys, so a theme must set
			// every state it wants to differ.
			Default = new ItemColors(renderer, element + "Default\\");
			Hot = new ItemColors(renderer, element + "Hot\\");
			HotPressed = new ItemColors(renderer, element + "HotPressed\\");
			Readonly = new ItemColors(renderer, element + "Readonly\\");
			Disabled = new ItemColors(renderer, element + "Disabled\\");
		}

		public ItemColors Default { get; set; }
		public ItemColors Hot { get; set; }
		public ItemColors HotPressed { get; set; }
		public ItemColors Readonly { get; set; }
		public ItemColors Disabled { get; set; }
	}

	internal class ItemColors
	{
		public ItemColors( ThemeProxy renderer, string element )
		{
			// Only a ColorValue result yields a back color; a null result or any other variant
			// type leaves BackColor white.
			var backgroundValue = BackgroundFill.GetVariant(renderer, element + "Background", null) as ColorValue;
			BackColor = backgroundValue != null ? backgroundValue.Color : Color.White;
			ForeColor = renderer.GetColor(element + "ForeColor", Color.Empty );
			BorderColor = renderer.GetColor(element + "Border\\Color", Color.Empty);
			ArrowColor = renderer.GetColor(element + "ArrowColor", Color.Gray);
			ArrowShadowColor = renderer.GetColor(element + "ArrowShadowColor", Color.White);

			// BackgroundImage stays null when the Background key is absent, and when present only
			// its gradient type is read.
			if( renderer.HasValue(element + "Background" ) )
			{
				BackgroundImage = new BackgroundFill();
				BackgroundImage.GradientType = BackgroundFill.GetGradientType(renderer, element + "Background");
			}
		}

		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public Color BorderColor { get; set; }
		public Color ArrowColor { get; set; }
		public Color ArrowShadowColor { get; set; }
		public BackgroundFill BackgroundImage { get; set; }
	}

	internal class ScrollBarStyle
	{
		internal ScrollBarStyle(ThemeProxy renderer, string element)
		{
			BarDefault = new ItemColors(renderer, element + "Bar\\Default\\");
			BarDisabled = new ItemColors(renderer, element + "Bar\\Disabled\\");
			ThumbDefault = new ItemColors(renderer, element + "Thumb\\Default\\");
			ThumbHot = new ItemColors(renderer, element + "Thumb\\Hot\\");
			ThumbHotPressed = new ItemColors(renderer, element + "Thumb\\HotPressed\\");
			ThumbDisabled = new ItemColors(renderer, element + "Thumb\\Disabled\\");
		}

		public ItemColors BarDefault { get; set; }
		public ItemColors BarDisabled { get; set; }
		public ItemColors ThumbDefault { get; set; }
		public ItemColors ThumbHot { get; set; }
		public ItemColors ThumbHotPressed { get; set; }
		public ItemColors ThumbDisabled { get; set; }
	}

	internal class UnderlineStyle
	{
		internal UnderlineStyle(ThemeProxy renderer, string element)
		{
			// Each color read falls back to transparent, and Visible falls back to false.
			Visible = renderer.GetBool(element + "Visible", false);
			DefaultColor = renderer.GetColor(element + "DefaultColor", Color.Transparent);
			HotColor = renderer.GetColor(element + "HotColor", Color.Transparent);
			FocusedColor = renderer.GetColor(element + "FocusedColor", Color.Transparent);
			ReadonlyColor = renderer.GetColor(element + "ReadonlyColor", Color.Transparent);
			DisabledColor = renderer.GetColor(element + "DisabledColor", Color.Transparent);
		}

		public bool Visible { get; set; }
		public Color DefaultColor { get; set; } = Color.Transparent;
		public Color HotColor { get; set; } = Color.Transparent;
		public Color FocusedColor { get; set; } = Color.Transparent;
		public Color ReadonlyColor { get; set; } = Color.Transparent;
		public Color DisabledColor { get; set; } = Color.Transparent;
	}
}
