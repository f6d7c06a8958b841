// In no part: the bit flags of render objects and fragments (GetFlag/SetFlag over the object's Flags, the
// fragment's own), written from their callers (015's RenderTable and RenderFieldFragment, 017's text fragments,
// 519's input controls, RenderIndex and RenderGraphics, 155's RenderFieldCp and RenderSection).
namespace C1.FenleVel
{
    public abstract partial class RenderObject
    {
        /// <summary>Whether all the bits of <paramref name="flag"/> are set.</summary>
        internal bool GetFlag(int flag)
        {
            return (Flags & flag) == flag;
        }

        internal void SetFlag(int flag, bool value)
        {
            if (value)
                Flags |= flag;
            else
                Flags &= ~flag;
        }
    }

    public abstract partial class RenderFragment
    {
        private int _flags;

        /// <summary>The fragment's bit flags (the kinds' c_flg... values: a new paragraph, lines' direction ...).</summary>
        internal int Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        internal bool GetFlag(int flag)
        {
            return (_flags & flag) == flag;
        }

        internal void SetFlag(int flag, bool value)
        {
            if (value)
                _flags |= flag;
            else
                _flags &= ~flag;
        }
    }
}
