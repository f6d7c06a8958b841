using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


#if SILVERLIGHT
#region Ref 
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight; 
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
#endregion

namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
	/// <summary>
	/// Represents the C1UnmergeCellTool
	/// </summary>
	public class C1UnmergeCellTool : C1ButtonTool, IUpdateableTool
	{
		/// <summary>
        /// Initializes a new instance of the C1UnmergeCellTool.
		/// </summary>
		public C1UnmergeCellTool()
			: base()
		{
			// set default style
			DefaultStyleKey = typeof(C1UnmergeCellTool);

			// Prevent this op to trim runs.
			TrimRuns = false;

			// set tooltip
			this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_UnmergeCell);
		}

        /// <summary>
        /// Updates this tool
        /// </summary>
        public void Update()
        {
            IsEnabled = RichTextBox.Selection.CanUnmergeCell() && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        /// <summary>
        /// Unmerges the specified range cell
        /// </summary>
        /// <param name="range">The text range.</param>
        protected override void Do(C1.Silverlight.RichTextBox.Documents.C1TextRange range)
        {
            range.UnmergeCell();
        }
	}
}
