/*
 * Holds a character-code mapping: inclusive code ranges, a table from codes to Unicode code units,
 * and a code-to-CID table whose non-emptiness marks a CID map. Lookups in either direction wrap
 * the matched pair into a CharObjectT through VarPar.
 */
using System.Collections.Generic;
using System.Linq;

namespace C1.TorveRex.Reader
{
    class CodeRange
    {
        ushort start;
        ushort end;

        public ushort Start
        {
            get { return start; }
            set { start = value; }
        }
        public ushort End
        {
            get { return end; }
            set { end = value; }
        }

        /// <summary>
        /// Both bounds are inclusive, so a range whose Start exceeds End matches nothing.
        /// </summary>
        public bool IsInThisRange(ushort code)
        {
            return code >= Start && code <= End;
        }
    }

    class ToUnicode
    {
        public List<CodeRange> listCodeRange = new List<CodeRange>();

        /// <summary>
        /// Map code to Unicode
        /// </summary>
        public Dictionary<int, ushort[]> toUnicode = new Dictionary<int, ushort[]>();
        /// <summary>
        /// Map code to CID
        /// </summary>
        public Dictionary<ushort, ushort> CIDCMap = new Dictionary<ushort, ushort>();
        public string name;

        internal bool IsCIDCMap { get { return CIDCMap.Count > 0; } }

        public void AddCodeRange(ushort start, ushort end)
        {
            CodeRange newCodeRange = new CodeRange() { Start = start, End = end };
            listCodeRange.Add(newCodeRange);
        }

        /// <summary>
        /// Returns true at the first range containing the code, and false when no ranges were
        /// added.
        /// </summary>
        public bool IsInCodeRange(ushort code)
        {
            for (int t = 0; t < listCodeRange.Count; t++)
            {
                if (listCodeRange[t].IsInThisRange(code)) return true;
            }
            return false;
        }

        /// <summary>
        /// Gives consecutive keys from val the units first through second, overwriting existing
        /// keys; for example first=0x41, second=0x43, val=10 yields 10→A, 11→B, 12→C.
        /// </summary>
        public void AddIncreaseUnicodeMap(ushort first, ushort second, ushort val)
        {
            for (int i = first; i <= second; i++)
            {
                toUnicode[val] = new ushort[1] { (ushort)i };
                val++;
            }
        }

        /// <summary>
        /// Compares only each entry's first unit, and with several matches takes the last one
        /// enumerated; with no match the default pair has a null Value.
        /// </summary>
        public bool FindKeyByValue(out CharObjectT charIndex, ushort val)
        {
            var valueKey = toUnicode.LastOrDefault(p => p.Value[0] == val);
            charIndex = null;
            if (valueKey.Value != null)
            {
                // Builds the result from a single-unit array holding val, not from the stored
                // array.
                charIndex = VarPar(valueKey.Key, new ushort[1] { val });
                return true;
            }
            return false;
        }

        public bool FindValueByKey(out CharObjectT charIndex, ushort val)
        {
            charIndex = null;
            ushort[] codeunicode;
            if (toUnicode.TryGetValue(val, out codeunicode))
            {
                charIndex = VarPar(val, codeunicode);
                return true;
            }
            return false;
        }

		/// <summary>
		/// A value made of the single unit 0xFFFF is replaced by a space.
		/// </summary>
		CharObjectT VarPar(int c, ushort[] varData)
		{
			if (varData.Length == 1 && varData[0] == 0xFFFF)
			{
                return new CharObjectT(c, new ushort[1] { ' ' }, false);
            }
            return new CharObjectT(c, varData, false);
        }

    }
}
