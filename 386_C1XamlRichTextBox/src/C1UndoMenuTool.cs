using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    ///  <summary>
    ///  Represents undo menu tool.
    ///  </summary>
    public class C1UndoMenuTool : C1MenuTool, IUpdateableTool
    {
        C1UndoAction _undoAction;

        ///  <summary>
        ///  Initializes the new instance of <see cref="C1UndoMenuTool"/>.
        ///  </summary>
        public C1UndoMenuTool()
        {
            DefaultStyleKey = typeof(C1UndoMenuTool);
            // Undo acts on the history, not on the selection, so the selection runs are left
            // untouched.
            TrimRuns = false;
            _undoAction = new C1UndoAction { Changed = enabled => IsEnabled = enabled };
        }
        
        /// <summary>
        /// Updates the state of menu tools.
        /// </summary>
        public void Update()
        {
            // The undo action binds to the editor lazily, on the first update after RichTextBox is
            // set. It is never rebound afterwards, so a later change of RichTextBox is not picked
            // up here.
            if (_undoAction._rtb == null)
            {
                _undoAction._rtb = RichTextBox;
            }
            IsEnabled = _undoAction.Update();
        }


        /// <inheritdoc cref="C1MenuTool.Do(C1TextRange)"/>
        protected override void Do(C1TextRange range)
        {
            _undoAction.Do();
        }
    }
}
