/*
 * Event data whose Allow flag, true by default, lets handlers veto.
 */
using System;

class CheckedChangedEventArgs : EventArgs
{
    public bool Allow
    {
        get { return _allow; }
        set { _allow = value; }
    }

    bool _allow = true;
}
