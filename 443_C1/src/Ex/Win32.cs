// Written from its caller (443's C1LinkTargetFile.Open opens a linked file with its verb): the shell call of the
// document library. 266's C1.Util.Win.Win32 is internal to C1.Win.4.8 and has no ShellExecute; this internal class of
// the same name serves this assembly only.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static class Win32
    {
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
    }
}
