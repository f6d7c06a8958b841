// Stand-in for C1.Util.DX's base types: the Windows BOOL of the DirectX interfaces.
namespace C1.Util.DX
{
    /// <summary>The Windows BOOL of the DirectX interfaces.</summary>
    public struct Bool
    {
        private int _value;

        public Bool(bool value) { _value = value ? 1 : 0; }

        public static implicit operator bool(Bool v) => v._value != 0;

        public static implicit operator Bool(bool v) => new Bool(v);
    }
}
