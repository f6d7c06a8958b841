/*
 * Redo button for the app bar that keeps its enabled state in step with redo availability through
 * a C1RedoAction. The action is told which editor to use before each update or redo.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    public class C1RedoTool : C1ButtonTool, IUpdateableTool
    {
        private C1RedoAction _redoAction;

        public C1RedoTool()
            : base()
        {
            this.Icon = new SymbolIcon() { Symbol = Symbol.Redo };
            this.Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_Redo_Header;
            // Passes false as the trim flag to ButtonToolAction.OnButtonClick.
            this.TrimRuns = false;

            _redoAction = new C1RedoAction { Changed = enabled => this.IsEnabled = enabled };
        }

        public void Update()
        {
            // The editor is bound lazily and rebound whenever RichTextBox changes.
            if (_redoAction._rtb != this.RichTextBox)
            {
                _redoAction._rtb = this.RichTextBox;
            }
            // Also sets up the history subscription, so later history changes update IsEnabled
            // without another call.
            this.IsEnabled = _redoAction.Update();
        }

        /// <summary>
        /// The range is ignored; redo works on the whole document history of the current editor.
        /// </summary>
        protected override void Do(C1TextRange range)
        {
            if (_redoAction._rtb != this.RichTextBox)
            {
                _redoAction._rtb = this.RichTextBox;
            }
            _redoAction.Do();
        }
    }
}
