/*
 * Reads and writes a STYLE record: a 2-byte XF index, then a built-in style byte and a level byte,
 * in the same order both ways.
 */
namespace C1.ZenraFen
{
    internal class BiffRecordStyle
    {
        internal ushort _ixfe;
        internal byte _istyBuiltIn;
        internal byte _iLevel;

        internal BiffRecordStyle(BiffReader br)
        {
            _ixfe = br.ReadIXFE();
            _istyBuiltIn = br.ReadByte();
            _iLevel = br.ReadByte();
        }
        internal BiffRecordStyle(uint ixfe, int isstyBuiltIn, int iLevel)
        {
            // The casts keep only the low bits: the index keeps 16 and the other two keep 8, so a
            // level of 256 is stored as 0.
            _ixfe = (ushort) ixfe;
            _istyBuiltIn = (byte) isstyBuiltIn;
            _iLevel = (byte) iLevel;
        }
        internal void Save(BiffWriter bw)
        {
            bw.Open(BiffCode.STYLE);
            bw.Write(_ixfe);
            bw.Write(_istyBuiltIn);
            bw.Write(_iLevel);
            bw.Close();
        }
    }
}
