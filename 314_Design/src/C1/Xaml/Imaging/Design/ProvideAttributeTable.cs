using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace C1.Xaml.Imaging.Design
{
	/// <summary>
	/// You will find here the main entry point to declare design-time attributes for your project assembly.
	/// For more info: http://blogs.msdn.com/b/visualstudio/archive/2013/10/25/customize-controls-at-design-time-without-breaking-your-project.aspx
	/// </summary>
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		/// <summary>
		/// Runs when the designer loads its attribute table and registers metadata for the control
		/// named "C1Image".
		/// </summary>
		protected override void AttributeTableHook()
		{
			// The null bool? is passed on unchanged to Main, leaving that option unset.
			Main("C1Image", default(bool?));
		}
	}
}
