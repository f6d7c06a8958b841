using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


#if SILVERLIGHT
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight;
using C1.Silverlight.SpellChecker;
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
	/// <summary>
	/// Represents the LandeRoCheckLargeTool
	/// </summary>
	public class LandeRoCheckLargeTool : LandeRoCheckTool
	{
		/// <summary>
        /// Initializes a new instance of the LandeRoCheckLargeTool.
		/// </summary>
		public LandeRoCheckLargeTool()
			: base()
		{
			// set default style
			DefaultStyleKey = typeof(LandeRoCheckLargeTool);
		}
	}
}
