using System;

// placeholder so we don't have to comment out [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
// for the WinRT build

namespace C1.Xaml
{
    /// <summary>
    /// Accepts the Browsable arguments but keeps nothing, so the attribute has no effect at
    /// runtime.
    /// </summary>
    class BrowsableAttribute : Attribute
    {
        public BrowsableAttribute() { }
        public BrowsableAttribute(bool boolean) { }
    }
}
