/*
 * Text box for the combo's editing area. Escape and Enter count as input keys only for a simple
 * combo or while the dropdown is open, so they reach the box then.
 */
using System.Windows.Forms;

namespace C1.Win.C1List {
    class EditorCtrl : TextBox {
        protected override bool IsInputKey(Keys keyData) {
            C1Combo iOwner = Parent as C1Combo;
            bool bNeedInput = iOwner.ComboStyle == ComboStyleEnum.SimpleCombo || iOwner.DroppedDown;
            if (((keyData & Keys.Escape) == Keys.Escape)
                || ((keyData & Keys.Enter) == Keys.Enter))
                return bNeedInput;
            return base.IsInputKey (keyData);
        }
    }
}
