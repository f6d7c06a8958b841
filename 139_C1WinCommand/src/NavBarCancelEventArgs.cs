/*
 * Event data for a change of selected panel: the index and panel about to be selected, plus the
 * inherited Cancel flag a handler can set.
 */
using System.ComponentModel;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    public class NavBarCancelEventArgs : CancelEventArgs
    {
        public NavBarCancelEventArgs(int newSelectedIndex, C1NavBarPanel newSelectedPanel, bool cancel) : base(cancel)
        {
            NewSelectedIndex = newSelectedIndex;
            NewSelectedPanel = newSelectedPanel;
        }

        public int NewSelectedIndex { get; private set; }

        public C1NavBarPanel NewSelectedPanel { get; private set; }
    }
}
