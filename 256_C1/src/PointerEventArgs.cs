/*
 * Event arguments carrying a single pointer position, set at construction and read through X and
 * Y.
 */
using System;

internal class PointerEventArgs : EventArgs {
    float x;
    float y;
    public PointerEventArgs(float a, float b) {
        x = a;
        y = b;
    }

    public float X {
        get {
            return x;
        }
    }

    public float Y {
        get {
            return y;
        }
    }
}
