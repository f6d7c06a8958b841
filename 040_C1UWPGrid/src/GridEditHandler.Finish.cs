// Written from its callers (StartEditing, GridBase.FinishEditing), after the Android grid's GridEditHandler.FinishEditing
// (005_C1AndroidGrid): the UWP form unhooks the editor's key handler where Android hid the soft keyboard.
namespace C1.UWP.Grid
{
    internal partial class GridEditHandler
    {
        /// <summary>
        /// Ends the edit in progress; a handler of the ending notification may refuse it, and the editor then stays.
        /// </summary>
        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            if (ActiveEditor == null)
                return true;

            var rng = EditorRange;
            bool e = Grid.OnCellEditEnding(rng, cancelEdits, cancellable);
            if (e)
            {
                ActiveEditor.KeyDown -= OnEntryKeyDown;

                Grid.CellFactory.OnEditEnded(rng, ActiveEditor, cancelEdits);

                ActiveEditor = null;
                EditorRange = null;

                RebindRange(rng);

                Grid.OnCellEditEnded(rng, cancelEdits);

                Grid.Focus(Windows.UI.Xaml.FocusState.Programmatic);
            }
            return e;
        }
    }
}
