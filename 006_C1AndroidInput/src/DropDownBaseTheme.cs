using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace C1.Android.Input
{
	/// <summary>
	/// Drop down theme resources.
	/// </summary>
	internal class DropDownBaseTheme
	{
		Context context;

		private int colorBackground;
		private int colorActivatedHighlight;
		private int colorForeground;
		private int colorPreesedHightlight;

		private int textColorPrimary;
		private int textColorPrimaryInverse;
		private int textColorSecondary;
		private int textColorTertiary;
		private int textColorPrimaryDisableOnly;

		private int colorFocusedHighlight;

		private float TextSize_Small;
		private float TextSize_Medium;
		private float TextSize_Large;

		/// <summary>
		/// Reads theme colors and text sizes once, at construction, so later theme changes are not
		/// picked up.
		/// </summary>
		public DropDownBaseTheme (Context context)
		{
			this.context = context;

			var col = new int[]{ 
				(int)global::Android.Resource.Attribute.ColorBackground,
				(int)global::Android.Resource.Attribute.TextColorPrimary,
				(int)global::Android.Resource.Attribute.ColorActivatedHighlight,
				(int)global::Android.Resource.Attribute.ColorForeground,
				(int)global::Android.Resource.Attribute.TextColorPrimaryInverse,
				(int)global::Android.Resource.Attribute.ColorPressedHighlight,
				(int)global::Android.Resource.Attribute.TextColorSecondary,
				(int)global::Android.Resource.Attribute.TextColorTertiary,
				(int)global::Android.Resource.Attribute.TextColorPrimaryDisableOnly,
				(int)global::Android.Resource.Attribute.ColorFocusedHighlight,
				(int)global::Android.Resource.Attribute.TextAppearanceSmall,
				(int)global::Android.Resource.Attribute.TextAppearanceMedium,
				(int)global::Android.Resource.Attribute.TextAppearanceLarge,
			};

			var appearances = new int[] { 
				(int)global::Android.Resource.Attribute.TextColor, // 0
				(int)global::Android.Resource.Attribute.TextSize, // 1
				(int)global::Android.Resource.Attribute.TextStyle, //2
				(int)global::Android.Resource.Attribute.Typeface //3
			};

			// The GetColor indices below follow the order of the col array, so reordering either
			// one breaks the mapping. An attribute the theme lacks yields 0, which is fully
			// transparent.
			var a = context.Theme.ObtainStyledAttributes(col);
			colorBackground = (int)a.GetColor(0, 0);
			textColorPrimary = (int)a.GetColor(1, 0);
			colorActivatedHighlight = (int)a.GetColor(2, 0);
			colorForeground = (int)a.GetColor(3, 0);
			textColorPrimaryInverse = (int)a.GetColor(4, 0);
			colorPreesedHightlight = (int)a.GetColor(5, 0);
			textColorSecondary = (int)a.GetColor(6, 0);
			textColorTertiary = (int)a.GetColor(7, 0);
			textColorPrimaryDisableOnly = (int)a.GetColor(8, 0);
			colorFocusedHighlight = (int)a.GetColor(9, 0);

			// A TypedArray comes from a shared pool. Each one must be recycled exactly once and
			// not read afterwards. The array a stays open until all resource ids have been read
			// from it.
			var themeId = a.GetResourceId(10, 0);
			var ta = context.Theme.ObtainStyledAttributes(null, appearances, 0, themeId);
			ta.Recycle();
			ta = context.Theme.ObtainStyledAttributes(null, new int[] { (int)global::Android.Resource.Attribute.TextSize}, 0, themeId);
			// A missing size yields -1 rather than throwing. It passes through the dp conversion
			// as a small negative value, for example -0.5 at 320 dpi.
			TextSize_Small = ta.GetDimension(0, -1);
			ta.Recycle();

			themeId = a.GetResourceId(11, 0);
			ta = context.Theme.ObtainStyledAttributes(null, new int[] { (int)global::Android.Resource.Attribute.TextSize}, 0, themeId);
			TextSize_Medium = ta.GetDimension(0, -1);
			ta.Recycle();

			themeId = a.GetResourceId(12, 0);
			ta = context.Theme.ObtainStyledAttributes(null, new int[] { (int)global::Android.Resource.Attribute.TextSize }, 0, themeId);
			TextSize_Large = ta.GetDimension(0, -1);
			ta.Recycle();

			// Recycled last because each themeId above is read from it.
			a.Recycle();
			
			// GetDimension returns pixels, and these fields are stored in dp.
			TextSize_Small = convertPixelsToDp(TextSize_Small);
			TextSize_Medium = convertPixelsToDp(TextSize_Medium);
			TextSize_Large = convertPixelsToDp(TextSize_Large);
		}

		/// <summary>
		/// Divides by density relative to the 160 dpi baseline. For example, 32 px at 320 dpi gives
		/// 32 / 2 = 16 dp. DensityDpi is a fixed density bucket, not the exact screen dpi.
		/// </summary>
		private float convertPixelsToDp(float px)
		{
			var resources = context.Resources;
			var metrics = resources.DisplayMetrics;
			float dp = px / ((float)metrics.DensityDpi / 160f);
			return dp;
		}

		/// <summary>
		/// Gets color for background.
		/// </summary>
		/// <returns>The color background.</returns>
		public int GetColorBackground()
		{
			return colorBackground;
		}

		/// <summary>
		/// Gets the text color primary.
		/// </summary>
		/// <returns>The text color primary.</returns>
		public int getTextColorPrimary()
		{
			return textColorPrimary;
		}

		/// <summary>
		/// Gets the size of the text small.
		/// </summary>
		/// <returns>The text size small.</returns>
		public float getTextSize_Small()
		{
			return TextSize_Small;
		}

		/// <summary>
		/// Gets the size of the text medium.
		/// </summary>
		/// <returns>The text size medium.</returns>
		public float getTextSize_Medium()
		{
			return TextSize_Medium;
		}

		/// <summary>
		/// Gets the size of the text large.
		/// </summary>
		/// <returns>The text size large.</returns>
		public float getTextSize_Large()
		{
			return TextSize_Large;
		}

		/// <summary>
		/// Gets the color activated highlight.
		/// </summary>
		/// <returns>The color activated highlight.</returns>
		public int GetColorActivatedHighlight()
		{
			return colorActivatedHighlight;
		}

		/// <summary>
		/// Gets the color foreground.
		/// </summary>
		/// <returns>The color foreground.</returns>
		public int GetColorForeground()
		{
			return colorForeground;
		}

		/// <summary>
		/// Gets the text color primary inverse.
		/// </summary>
		/// <returns>The text color primary inverse.</returns>
		public int getTextColorPrimaryInverse()
		{
			return textColorPrimaryInverse;
		}

		/// <summary>
		/// Gets the color preesed hightlight.
		/// </summary>
		/// <returns>The color preesed hightlight.</returns>
		public int GetColorPreesedHightlight()
		{
			return colorPreesedHightlight;
		}

		/// <summary>
		/// Gets the text color secondary.
		/// </summary>
		/// <returns>The text color secondary.</returns>
		public int getTextColorSecondary()
		{
			return textColorSecondary;
		}

		/// <summary>
		/// Gets the text color tertiary.
		/// </summary>
		/// <returns>The text color tertiary.</returns>
		public int getTextColorTertiary()
		{
			return textColorTertiary;
		}

		/// <summary>
		/// Gets the text color primary disable only.
		/// </summary>
		/// <returns>The text color primary disable only.</returns>
		public int getTextColorPrimaryDisableOnly()
		{
			return textColorPrimaryDisableOnly;
		}

		/// <summary>
		/// Gets the color focused highlight.
		/// </summary>
		/// <returns>The color focused highlight.</returns>
		public int GetColorFocusedHighlight()
		{
			return colorFocusedHighlight;
		}
	}
}
