/*
 * Event data holding one boolean that handlers can read and overwrite.
 */
using System;

internal class FlagEventArgs : EventArgs
{
    private bool flag;
    public FlagEventArgs ( bool flag ) {
        this.flag = flag;
    }

    public bool Flag {
        get {
            return this.flag;
        }
        set {
            this.flag = value;
        }
    }
}
