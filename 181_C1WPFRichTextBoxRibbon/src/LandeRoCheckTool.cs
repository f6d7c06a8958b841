using C1.WPF.Core;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;
using C1.WPF.SpellChecker;
using System.Windows;

namespace C1.WPF.RichTextBox.Ribbon
{
    internal class LandeRoCheckAction
    {
        internal static void Do(C1RichTextBox rtb, C1TextRange range, LandeRoChecker SpellChecker, UIElement sender)
        {
            // A checker set on the tool wins over the one on the editor; with no LandeRoChecker on
            // either, the user is told and nothing is checked.
            LandeRoChecker SpellChecker2 = (SpellChecker ?? rtb.SpellChecker) as LandeRoChecker;
            if (SpellChecker2 == null)
            {
                var msga = ButtonToolAction.ShowCustomMessageBox(Resources.Resources.Tools_SpellCheck_NotConfigured, MessageBoxImage.Exclamation, sender);
                // The custom box comes first; the plain box shows only when no custom box was
                // returned or it was not cancelled.
                if (msga == null || !msga.Cancel)
                {
                    ButtonToolAction.ShowMessageBox(Resources.Resources.Tools_SpellCheck_NotConfigured, string.Empty, MessageBoxImage.Exclamation);
                }
                return;
            }

            // Declared before assignment so the lambda can refer to itself and detach after one
            // completion, which stops handlers from piling up over repeated clicks.
            CheckControlCompletedEventHandler handler = null;
            handler = (s, e) =>
            {
                SpellChecker2.CheckControlCompleted -= handler;
                // A message shows only when nothing was found; errors are left to the checker's
                // own interface.
                if (e.ErrorCount == 0)
                {
                    var msga = ButtonToolAction.ShowCustomMessageBox(Resources.Resources.Tools_SpellCheck_NoErrors, MessageBoxImage.Exclamation, sender);
                    if (msga == null || !msga.Cancel)
                    {
                        ButtonToolAction.ShowMessageBox(Resources.Resources.Tools_SpellCheck_NoErrors, string.Empty, MessageBoxImage.Exclamation);
                    }
                }
            };
            SpellChecker2.CheckControlCompleted += handler;
            // Checking runs asynchronously, so any message comes later from the handler.
            SpellChecker2.CheckControlAsync(rtb);
        }
    }

    /// <summary>
    /// SpellCheck current text.
    /// </summary>
    public class LandeRoCheckTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LandeRoCheckTool"/> class.
        /// </summary>
        public LandeRoCheckTool()
        {
            DefaultStyleKey = typeof(LandeRoCheckTool);
            UpdateLabel();
        }

        /// <summary>
        /// Updates the tool Label and Description.
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Resources.Resources.Tools_SpellCheck;
            Description = Resources.Resources.Tools_SpellCheck;
        }

        /// <summary>
        /// Gets or sets the SpellChecker.
        /// </summary>
        public LandeRoChecker SpellChecker
        {
            get { return (LandeRoChecker)GetValue(SpellCheckerProperty); }
            set { SetValue(SpellCheckerProperty, value); }
        }

        /// <summary>
        /// Identifies the SpellChecker dependency property.
        /// </summary>
        public static readonly DependencyProperty SpellCheckerProperty =
            DependencyProperty.Register("SpellChecker", typeof(LandeRoChecker), typeof(LandeRoCheckTool), new PropertyMetadata(null));

        /// <summary>
        /// Does the command (spell checks the RichTextBox).
        /// </summary>
        /// <param name="range">Current selection</param>
        protected override void Do(C1TextRange range)
        {
            LandeRoCheckAction.Do(RichTextBox, range, SpellChecker, this);
        }
    }
}
