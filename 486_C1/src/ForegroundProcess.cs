/*
 * Reports whether the foreground window belongs to this process by comparing its owning process id
 * with the current process id.
 */
using System;
using C1.Util.Win;

internal class ForegroundProcess
{
    public static bool IsOwnProcessForeground
    {
        get
        {
            int selfProcId = Win32.GetCurrentProcessId();
            IntPtr foreground = Win32.GetForegroundWindow();
            int foregroundProcId = 0;
            Win32.GetWindowThreadProcessId(foreground, ref foregroundProcId);

            return selfProcId == foregroundProcId;
        }
    }
}
