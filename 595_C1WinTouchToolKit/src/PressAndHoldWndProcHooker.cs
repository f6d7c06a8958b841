using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    class PressAndHoldWndProcHooker : IWndProcHooker
    {
        bool IWndProcHooker.PreProcessWndProc(ref Message m)
        {
            return PressAndHoldWndProcHooker.ProcessWndProc(ref m);
        }

        void IWndProcHooker.PostProcessWndProc(Message m, bool handled)
        {
        }

        /// <summary>
        /// Shared static so other hookers can apply the same message handling.
        /// </summary>
        public static bool ProcessWndProc(ref Message m)
        {
            // 0x2CC is WM_TABLET_QUERYSYSTEMGESTURESTATUS message, Disable press and hold visual feedback for tablet PC
            if (m.Msg == 0x2CC)
            {
                // return {0x00010001}
                m.Result = new IntPtr(0x00010001);
                return true;
            }
            return false;
        }
    }
}
