/*
 * Holds one immutable key binding: which of Ctrl, Alt and Shift it requires, the key, and the
 * CommandButton it triggers. It can also format itself as display text.
 */
using System.Windows.Forms;
using C1.Win.NormeRel.ToolStrips;

namespace C1.Win.NormeRel.ToolStrips
{
    internal class KeyShortcut
    {
        public KeyShortcut(bool hasCtrl, bool hasAlt, bool hasShift, Keys key, CommandButton command)
        {
            this.hasCtrl = hasCtrl;
            this.hasAlt = hasAlt;
            this.hasShift = hasShift;
            this.key = key;
            this.command = command;
        }

        public bool HasCtrl()
        {
            return hasCtrl;
        }
        public bool HasAlt()
        {
            return hasAlt;
        }
        public bool HasShift()
        {
            return hasShift;
        }
        public Keys GetKey()
        {
            return key;
        }
        public CommandButton GetCommand()
        {
            return command;
        }

        /// <summary>
        /// Joins the required modifiers with plus signs, then appends a plus sign and the Keys
        /// name. For example, Ctrl and Shift with Keys.Insert give "Ctrl+Shift+Insert".
        /// </summary>
        public override string ToString()
        {
            string h = "";
            if (HasCtrl()) h = "Ctrl";
            if (HasAlt())
            {
                if (h != "") h += "+";
                h += "Alt";
            }
            if (HasShift())
            {
                if (h != "") h += "+";
                h += "Shift";
            }
            h += "+" + key.ToString();

            return h;
        }
        
        private readonly bool hasCtrl;
        private readonly bool hasAlt;
        private readonly bool hasShift;
        private readonly Keys key;
        private readonly CommandButton command;

    }
}
