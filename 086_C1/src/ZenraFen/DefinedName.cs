/*
 * Holds one workbook defined name with its formula kept as a token stack. It is built either from
 * a binary record or by parsing formula text, Write sends it back out as an ExternName record, and
 * Formula turns the tokens back into text.
 */
using System.Collections.Generic;
using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
    /// <summary>
    /// Defined name of a workbook with its formula.
    /// </summary>
    internal class DefinedName
    {
        #region Fields

        /// <summary>
        /// Formula tokens; when this is null or empty, Formula returns an empty string.
        /// </summary>
        Stack<FormulaToken> _tokens;
        short _index;
        string _name;
        bool _hidden;
        Workbook _workbook;
        #endregion 

        #region Constructors

        /// <summary>
        /// Reads the fields in record order: a 16-bit index, four skipped bytes, a flagged name
        /// string, then a 16-bit byte count cce followed by exactly cce formula bytes, which are
        /// decoded against wb.
        /// </summary>
        public DefinedName(Workbook wb, BiffReader reader, bool hidden)
        {
            SetIndex(reader.ReadInt16());

            reader.ReadInt32();

            SetName(reader.ReadStringWithFlag(true));

            int cce = reader.ReadUInt16();
            
            _tokens = CellFormula.ReadTokensFromBytes(reader.ReadBytes(cce), wb, cce);

            SetHidden(hidden);

            SetWorkbook(wb);
        }
        /// <summary>
        /// Parses str as a name formula. The index is not set here and stays 0 until SetIndex is
        /// called, and names made this way are always hidden.
        /// </summary>
        public DefinedName(Workbook wb, string name, string str)
        {
            _tokens = CellFormula.ParseText(wb, str, FormulaKind.Name);

            SetHidden(true);
            SetName(name);
            SetWorkbook(wb);
        }
        #endregion 

        #region Properties

        public short Index()
        {
            return _index;
        }
        public void SetIndex(short value)
        {
            _index = value;
        }
        public string Name()
        {
            return _name;
        }
        void SetName(string value)
        {
            _name = value;
        }
        public bool IsHidden()
        {
            return _hidden;
        }
        void SetHidden(bool value)
        {
            _hidden = value;
        }
        public Workbook Workbook()
        {
            return _workbook;
        }
        void SetWorkbook(Workbook value)
        {
            _workbook = value;
        }
        public string Formula()
        {
            if (_tokens != null && _tokens.Count > 0)
                return CellFormula.TokensToText(_tokens);
            return string.Empty;
        }
        #endregion 

        #region Methods

        /// <summary>
        /// Writes the index, a zero where the reading constructor skips four bytes, the wide name
        /// and the serialized tokens.
        /// </summary>
        public void Write(BiffWriter writer)
        {
            writer.BeginRecord(RecordType.ExternName);
            writer.WriteInt16(Index());
            writer.WriteInt32(0);

            writer.WriteStringWide(Name());
            byte[] buffer = CellFormula.SerializeTokens(_tokens);

            writer.WriteBytes(buffer);
            writer.EndRecord();
        }
        #endregion 
    }
}
