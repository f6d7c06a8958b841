/*
 * Bit flags for a background: one bit each for solid, two-color, multi-color, radial and linear,
 * plus named unions of these bits for common combinations.
 */
namespace C1.Win.C1Themes
{
	/// <summary>
	/// Kind of background volume.
	/// </summary>
	[System.Flags]
	public enum ThemeBackgroundType
	{
		None = 0,
		Solid = 0x1,
		TwoColorGradient = 0x2,
		MultiColorGradient = 0x4,
		/// <summary>
		/// GradientColor is 0x2 | 0x4 = 0x6, a mask covering either color-count bit rather than a
		/// single kind.
		/// </summary>
		GradientColor = ThemeBackgroundType.TwoColorGradient
						| ThemeBackgroundType.MultiColorGradient,
		RadialGradient = 0x8,
		LinearGradient = 0x10,
		/// <summary>
		/// GradientMode is 0x8 | 0x10 = 0x18, covering either gradient shape.
		/// </summary>
		GradientMode = ThemeBackgroundType.RadialGradient
						| ThemeBackgroundType.LinearGradient,
		TwoColorLinear = ThemeBackgroundType.TwoColorGradient
						| ThemeBackgroundType.LinearGradient,
		TwoColorRadial = ThemeBackgroundType.TwoColorGradient
						| ThemeBackgroundType.RadialGradient,
		MultiColorLinear = ThemeBackgroundType.MultiColorGradient
						| ThemeBackgroundType.LinearGradient,
		MultiColorRadial = ThemeBackgroundType.MultiColorGradient
						| ThemeBackgroundType.RadialGradient,
		/// <summary>
		/// Gradient is 0x2 | 0x4 | 0x8 | 0x10 = 0x1E, every gradient bit; All adds Solid for 0x1F.
		/// </summary>
		Gradient = ThemeBackgroundType.TwoColorGradient
					| ThemeBackgroundType.MultiColorGradient
					| ThemeBackgroundType.RadialGradient
					| ThemeBackgroundType.LinearGradient,
		All = ThemeBackgroundType.Solid
				| ThemeBackgroundType.Gradient,
	}
}
