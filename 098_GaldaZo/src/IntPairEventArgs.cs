/*
 * Immutable event data holding two integers, set once through the internal constructor and read
 * through First and Second.
 */
using System;

internal class IntPairEventArgs : EventArgs
{
    private readonly int first;
    private readonly int second;
    internal IntPairEventArgs(int first, int second) {
        this.first = first;
        this.second = second;
    }

    public int First {
        get { return first; }
    }

    public int Second {
        get { return second; }
    }
}
