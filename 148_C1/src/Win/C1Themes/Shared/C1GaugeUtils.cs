/*
 * Declares enums for gauge border styles and for map dash and gradient styles. Member order sets
 * each integer value, starting at zero, so reordering or inserting members shifts those values.
 */
namespace C1.Win.C1Themes.Shared
{
#pragma warning disable 1591 
	#region C128166, C129309
	//Store all enums which used by serializers and deserializers.
	//Must sync with the corresponding enums in Runtime code.
	#region C128166
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum C1GaugeBorderStyle
	{
		/// <summary>
		/// None is zero, so a default-initialized value means no border.
		/// </summary>
		None,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}
	#endregion
	#region C129309
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum C1MapDashStyle
	{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum C1MapGradientStyle
	{
		/// <summary>
		/// None is zero, the default for an unset gradient style.
		/// </summary>
		None,
		Horizontal,
		HorizontalCenter,
		Vertical,
		VerticalCenter,
		Diagonal,
		DiagonalCenter,
		DiagonalBack,
		DiagonalBackCenter,
		Radial,
		FromCenter
	}
	#endregion
	#endregion
#pragma warning restore
}
