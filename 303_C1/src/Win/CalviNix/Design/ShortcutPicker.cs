/*
 * Provides a picker control that edits keyboard shortcut values through the standard
 * ShortcutKeysEditor drop-down, with its behavior inherited from UITypeEditorControl.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Util.Design;

namespace C1.Win.CalviNix.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ShortcutPicker : UITypeEditorControl
    {
        public ShortcutPicker()
            : base(new ShortcutKeysEditor(), true)
        {
        }
    }
}
