/*
 * Event data carrying a string array, read and replaced through the two Values overloads; it is
 * null until set.
 */
using System;

namespace Util.VisualEffects
{
    internal class ValuesEventArgs : EventArgs
    {
        public string[] Values() { return this.values; }
        public void Values(string[] value) { values = value; }

        private string[] values = null;
    }
}
