// Written from their callers: the preview pane's own members that stand in no part (plan106.md, P3), joined to the
// pane with its partial files. Callers: DocumentHandlerC1Doc.cs (DoDocumentAction), 378's FenleVelToolsIntegrator.cs
// (Initializing, set by 106's BeginInit/EndInit as 378's pane does).
using C1.FenleVel;

namespace C1.Win.FenleVel
{
    public partial class FenleVelPane
    {
        /// <summary>
        /// Whether the pane is between BeginInit and EndInit (the tool bars attach no tools to it then); the later
        /// pane's flag (378), kept in 378's FenleVelPane.cs.
        /// </summary>
        internal bool Initializing
        {
            get { return _initializing; }
        }

        /// <summary>
        /// Runs an action of a document's input control (a button's or a link's handler): the PreviewAction event
        /// gets it first; the engine's handler types (open, save, print, history) stand in no built part, so an
        /// action no handler takes stays unrun.
        /// </summary>
        internal bool DoDocumentAction(ActionHandlerBase actionHandler)
        {
            if (actionHandler == null)
                return false;
            bool handled = false;
            OnDocumentAction(actionHandler, ref handled);
            return handled;
        }
    }
}
