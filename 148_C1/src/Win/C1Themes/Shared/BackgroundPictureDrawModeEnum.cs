using System.Drawing.Design;

namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Specifies picture draw mode.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum BackgroundPictureDrawModeEnum
	{
		/// <summary>
		/// The image is not stretched to fit its container.
		/// </summary>
		Center,
		/// <summary>
		/// The entire image will be proportionally fitted into the bounding region. 
		/// </summary>
		Stretch,
		/// <summary>
		/// The image will be repeated vertically and horizontally in the container.
		/// </summary>
		Tile,
		/// <summary>
		/// The entire container area will be filled max possible enlarging image. 
		/// It can lead to cutting the image either from width or height.
		/// </summary>
		Fill
	}
}
