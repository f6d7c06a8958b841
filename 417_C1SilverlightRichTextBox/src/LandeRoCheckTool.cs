using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;


#if SILVERLIGHT
#region Ref 
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight;
using C1.Silverlight.SpellChecker;
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
#endregion

namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
    /// <summary>
    /// Represents the LandeRoCheckTool.
    /// </summary>
	public class LandeRoCheckTool : C1ButtonTool
    {
        /// <summary>
        /// Identifies the LandeRoCheckTool.SpellChecker dependency property.
        /// </summary>
        public static readonly DependencyProperty SpellCheckerProperty = DependencyProperty.Register("SpellChecker", 
            typeof(LandeRoChecker), 
            typeof(LandeRoCheckTool), 
            new PropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the LandeRoCheckTool.
        /// </summary>
		public LandeRoCheckTool() : base()
		{
            SetBinding(SpellCheckerProperty, new Binding("SpellChecker"));

			// set default style
			DefaultStyleKey = typeof(LandeRoCheckTool);

			// set tooltip
            this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_SpellCheck);
		}

		/// <summary>
		/// Gets or sets the spell checker.
		/// </summary>
        /// <value>The spell checker.</value>
		public LandeRoChecker SpellChecker
		{
			get { return (LandeRoChecker)GetValue(SpellCheckerProperty); }
			set { SetValue(SpellCheckerProperty, value); }
		}

        /// <summary>
        /// Checks the spelling of the specified text range.
        /// </summary>
        /// <param name="range">The text range.</param>
		protected override void Do(C1.Silverlight.RichTextBox.Documents.C1TextRange range)
		{
			if (SpellChecker == null && !(RichTextBox.SpellChecker is LandeRoChecker))
			{
				C1.Silverlight.C1MessageBox.Show(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_SpellCheck_NotConfigured,
							"",
							C1MessageBoxIcon.Warning);


				return;
			}

			var grid = (SpellChecker ?? (object)RichTextBox.SpellChecker) as LandeRoChecker;

            // Set up completed event handler
			CheckControlCompletedEventHandler handler = null;
			handler = (s, e) =>
			{
                // Detach event handler
				grid.CheckControlCompleted -= handler;

                // If no errors, show dialog
				if (e.ErrorCount == 0)
				{
					C1.Silverlight.C1MessageBox.Show(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_SpellCheck_NoErrors);
				}
			};

			grid.CheckControlCompleted += handler;
			grid.CheckControlAsync(RichTextBox);
		}
	}
}
