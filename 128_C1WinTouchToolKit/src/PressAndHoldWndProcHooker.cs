/*
 * Handles a single window message itself by writing a fixed result and reporting it handled, while
 * every other message is left to normal processing; nothing runs after processing.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    class PressAndHoldWndProcHooker : IWndProcHooker
    {
        bool IWndProcHooker.PreProcessWndProc(ref Message m)
        {
           return ProcessWndProc(ref m);
        }

        void IWndProcHooker.PostProcessWndProc(Message m, bool handled)
        {
        
        }

        public static bool ProcessWndProc(ref Message m)
        {
            if ((int)0x2CC == m.Msg)
            {
                m.Result = new IntPtr(0x10001);

                // Returning true marks the message as consumed here; every other message returns
                // false.
                return true;
            }
            return false;
        }
    }
}
