/*
 * Reads and writes a STYLE record body: a 16-bit style index followed by two single bytes, four
 * bytes in all. The second constructor narrows its arguments to those widths.
 */
namespace C1.ZenraFen
{
	internal class BiffRecordStyle
	{
		internal BiffRecordStyle(BiffReader br)
		{
			this._ixfe = br.ReadIXFE();
			this._istyBuiltIn = br.ReadByte(); 
			this._iLevel = br.ReadByte();
		}
        internal BiffRecordStyle(uint ixfe, int isstyBuiltIn, int iLevel)
        {
            this._ixfe = (ushort)ixfe;
            this._istyBuiltIn = (byte)isstyBuiltIn;
            this._iLevel = (byte)iLevel;
        }

		internal void Save(BiffWriter bw)
		{
			bw.Open(BiffCode.STYLE);
			bw.Write(this._ixfe);
			bw.Write(this._istyBuiltIn);
			bw.Write(this._iLevel);
            bw.Close();
		}

		internal ushort _ixfe;
		internal byte _istyBuiltIn;
		internal byte _iLevel;
	}
}
