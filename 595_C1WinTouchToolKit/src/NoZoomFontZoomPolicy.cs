/*
 * Base for policies that leave a control's font unzoomed. ZoomFont does nothing, Initialize saves
 * the control's Font and assigns a clone, and Terminate puts the saved Font back.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    public abstract class NoZoomFontZoomPolicy : ZoomPolicy
    {
        private Dictionary<Control, Font> _fonts = new Dictionary<Control, Font>();

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
        }

        public override void Initialize(Control control)
        {
            // Each Initialize must be matched by one Terminate. A second Initialize for the same
            // control throws on the duplicate key, and a Terminate without one throws on the
            // missing key.
            _fonts.Add(control, control.Font);
            control.Font = control.Font.Clone() as Font;            
            base.Initialize(control);
        }

        public override void Terminate(Control control)
        {
            control.Font = _fonts[control ];
            _fonts.Remove(control);
            base.Terminate(control);
        }
    }
}
