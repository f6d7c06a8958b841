// Stand-in for Silverlight's Key.Unknown, the key of a keystroke with no mapping, which WPF's Key enumeration
// names None (the key WPF reports when it has no mapping for the keystroke).
namespace System.Windows.Input
{
    /// <summary>The Silverlight members of the key enumeration.</summary>
    public static class KeyEx
    {
        extension(Key)
        {
            /// <summary>A key with no mapping.</summary>
            public static Key Unknown => Key.None;
        }
    }
}
