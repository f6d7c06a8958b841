using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Class for a button on the NumericEditCalculator form.
    /// </summary>
    internal class CalcButton : C1Button
    {
        private CalcCommandEnum _cmd;

        public CalcButton() : base(true)
        {
        }

        // allow setting Name via the Designer

        public new string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
                // The name must be "btn"-style: three leading characters are skipped and the rest
                // must match a CalcCommandEnum member exactly, case-sensitive, or Enum.Parse
                // throws; a name shorter than three characters throws too.
                _cmd = (CalcCommandEnum)Enum.Parse(typeof(CalcCommandEnum), value.Substring(3), false);

                // Layout and tab settings are reapplied on every rename so each named button
                // behaves the same.
                Anchor = AnchorStyles.None;
                RightToLeft = RightToLeft.No;
                TabStop = false;
            }
        }

        // get the command that is assigned to this button

        public CalcCommandEnum Command
        {
            get
            {
                return _cmd;
            }
        }

        // simulate BM_SETSTATE

        public void ButtonDown()
        {
            if (FlatStyle == FlatStyle.System)
            {
                // A wParam of -1 (nonzero) shows the native button as pressed; zero, sent by
                // ButtonUp, releases it.
                Win32.SendMessage(Handle, SimulateMouseDown, (IntPtr)(-1), IntPtr.Zero);
            }
            else
            {
                // The point is built from Location, so it is in parent coordinates, not the
                // button's own.
                Point p = new Point(Location.X + Size.Width / 2, Location.Y + Size.Height / 2);
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }
        }

        public void ButtonUp()
        {
            if (FlatStyle == FlatStyle.System)
            {
                Win32.SendMessage(Handle, SimulateMouseDown, IntPtr.Zero, IntPtr.Zero);
            }
            else
            {
                ResetFlagsandPaint();
            }
        }


        // override this function to prevent a button from getting
        // the focus rect

        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        // when the button is pressed, notify the parent

        protected override void OnClick(System.EventArgs e)
        {
            // Parent must be a NumericEditCalculator; any other parent makes this cast throw.
            base.OnClick(e);
            ((NumericEditCalculator)Parent).ClickButton(_cmd);
        }

        // SendMessage constant(simulate press)

        private const int SimulateMouseDown = 0xF3;
    }
}
