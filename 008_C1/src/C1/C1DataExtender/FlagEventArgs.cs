/*
 * Event arguments that carry one boolean, fixed at construction and read through GetFlag.
 */
using System;
namespace C1.C1DataExtender
{
    internal class FlagEventArgs : EventArgs
    {
        readonly bool flag;
        public FlagEventArgs(bool flag)
        {
            this.flag = flag;
            return;
        }

        public bool GetFlag()
        {
            return this.flag;
        }
    }
}
