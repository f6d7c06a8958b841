using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.C1DynamicHelp.Const;
using SmartAssembly.Attributes;

namespace C1.Win.C1DynamicHelp.Design
{
	/// <summary>
	/// Provides an interface for editing string values that represent file names.
	/// </summary>
	[DoNotObfuscateType]
	[System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
	internal class HelpFileNameEditor : FileNameEditor
	{
		/// <summary>
		/// Initialize dialog box using the specified instance of <see cref="OpenFileDialog"/>.
		/// </summary>
		/// <param name="openFileDialog">An instance of <see cref="OpenFileDialog"/> to be used as a file browser.</param>
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			base.InitializeDialog(openFileDialog);
			// The filter is a pipe-separated list of description and pattern pairs, taken from the
			// localized string table.
			openFileDialog.Filter = Strings.HelpFilesMask;
		}
	}
}
