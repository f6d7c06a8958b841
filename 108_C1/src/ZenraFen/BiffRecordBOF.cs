/*
 * Holds the BOF record that starts a BIFF stream: version, stream type, build and year fields, and
 * two flag words. One constructor fills fixed values for writing with the given stream type. The
 * other reads the six fields in the order Save writes them, so the two layouts must change
 * together.
 */
namespace C1.ZenraFen
{
    internal class BiffRecordBOF
    {
        /// <summary>
        /// Four shorts and two uints make 16 bytes.
        /// </summary>
        const short _size = 16;
        short _vers;
        short _dt;
        short _rupBuild;
        short _rupYear;
        uint _bfh;
        uint _sfo;

        internal BiffRecordBOF(StreamType streamType)
        {
            _vers = 0x600;
            _dt = (short)streamType;
            _rupBuild = 0xdbb;
            _rupYear = 0x7cc;
            _bfh = 0x40c1;
            _sfo = 0x106;
        }
        internal BiffRecordBOF(BiffReader br)
        {
            _vers = br.ReadInt16();
            _dt = br.ReadInt16();
            _rupBuild = br.ReadInt16();
            _rupYear = br.ReadInt16();
            _bfh = br.ReadUInt32();
            _sfo = br.ReadUInt32();
        }
        internal void Save(BiffWriter bw)
        {
            bw.Open(BiffCode.BOF);
            bw.Write(_vers);
            bw.Write(_dt);
            bw.Write(_rupBuild);
            bw.Write(_rupYear);
            bw.Write(_bfh);
            bw.Write(_sfo);
            bw.Close();
        }
        internal StreamType StreamType
        {
            // The cast passes through any stored value, even one StreamType does not define.
            get { return (StreamType)_dt; }
        }
        internal bool IsExcel97
        {
            get { return _vers == 0x600; }
        }
    }
}
