/*
 * Dock panel that takes part in hit testing so it can forward input to its owning XInputElement. A
 * left click focuses the owner, and any change in hot state is reported to the owner.
 */
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    #region ** HitTestableDockPanel
    internal class HitTestableDockPanel : DockPanel
    {
        private XInputElement _owner;

        internal HitTestableDockPanel(XInputElement owner)
        {
            this._owner = owner;
            HitTestable = true;
        }

        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _owner.FocusIfAvailable(false);
            }
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // Compares the current hot state with the Hot bit of the previous flags, so the owner
            // is notified only when hotness actually flips.
            if (IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
            {
                _owner.OnHotChanged();
            }
        }
    }
    #endregion
}
