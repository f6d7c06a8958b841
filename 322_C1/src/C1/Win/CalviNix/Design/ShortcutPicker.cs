/*
 * Design-time picker control whose value is edited through the standard ShortcutKeysEditor.
 */
using System.Windows.Forms.Design;
using C1.Util.Design;
using System.Windows.Forms;


namespace C1.Win.CalviNix.Design
{
    internal class ShortcutPicker : UITypeEditorControl
    {
        public ShortcutPicker() :
            base(new ShortcutKeysEditor(), true)
        {
        }
    }
}
