using System.Reflection;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents one of the set of images that form resource that this assembly defines to specify the "skin" of the Ribbon.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	internal enum FormImageResource
	{
		/// <summary>
		/// Resource containing images for Ribbon skin with theme colors
		/// BlackFormStyle, and winForms look and feel.
		/// </summary>
		BlackFormStyleClassic,

		/// <summary>
		/// Resource containing images for Ribbon skin with theme colors
		/// BlackFormStyle, and XP look and feel.
		/// </summary>
		BlackFormStyleXP,

		/// <summary>
		/// Resource containing images for Ribbon skin with theme colors
		/// BlueFormStyle, and winForms look and feel.
		/// </summary>
		BlueFormStyleClassic,

		/// <summary>
		/// Resource containing images for Ribbon skin with theme colors
		/// BlueFormStyle, and XP look and feel.
		/// </summary>
		BlueFormStyleXP,

		/// <summary>
		/// Resource containing images for Ribbon skin with theme colors
		/// SilverFormStyle, and winForms look and feel.
		/// </summary>
		SilverFormStyleClassic,

		/// <summary>
		/// Resource containing images for Ribbon skin with theme colors
		/// SilverFormStyle, and XP look and feel.
		/// </summary>
		SilverFormStyleXP,

	}
}
