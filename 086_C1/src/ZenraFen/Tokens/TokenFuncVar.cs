/*
 * Describes function signatures and implements the attribute formula token, whose flag byte
 * selects how its 16-bit payload is used. With the choose bit, Payload+1 two-byte offsets follow
 * the payload in binary; with exactly the space flag, the payload packs a SpaceType in the low
 * byte and a count in the high byte. GetSize, Read and Write share this layout, and precedence,
 * display and argument formatting branch on the same flag bits.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Holds a function's kind, return class and argument classes; argCount keeps the sign it is
    /// given, while argTypes built from one class has its absolute value as length.
    /// </summary>
    internal struct FunctionSignature
	{
        public bool isVolatile;
        public FuncItemType kind;
        public int argCount;
		public ParamClass returnType;
		public ParamClass[] argTypes;

        public FunctionSignature(FuncItemType type, string name, ParamClass ReturnAttr, int ParamsCount, ParamClass ParamsAttrs)
            : this(type, name, false, ReturnAttr, ParamsCount, ParamsAttrs) { }

        public FunctionSignature(FuncItemType type, string name, ParamClass ReturnAttr, int ParamsCount, params ParamClass[] ParamsAttrs):
            this(type, name, false, ReturnAttr, ParamsCount, ParamsAttrs) {}

        /// <summary>
        /// Fills argTypes with |ParamsCount| copies of the single class, so ParamsCount -3 gives
        /// three entries, and leaves it null for zero; isVolatile takes the ArbitraryNumParams
        /// value.
        /// </summary>
        public FunctionSignature(FuncItemType type, string name, bool ArbitraryNumParams, ParamClass ReturnAttr, int ParamsCount, ParamClass ParamsAttrs)
        {
            this.kind = type;
            this.isVolatile = ArbitraryNumParams;
            this.argCount = ParamsCount;
            this.returnType = ReturnAttr;

            this.argTypes = null;
            if (ParamsCount != 0)
            {
                int len = Math.Abs(ParamsCount);
                this.argTypes = new ParamClass[len];
                for (int i = 0; i < len; i++)
                    this.argTypes[i] = ParamsAttrs;
            }
        }

        public FunctionSignature(FuncItemType type, string name, bool ArbitraryNumParams, ParamClass ReturnAttr, int ParamsCount, ParamClass[] ParamsAttrs)
        {
            this.kind = type;
            this.isVolatile = ArbitraryNumParams;
            this.argCount = ParamsCount;
            this.returnType = ReturnAttr;
            this.argTypes = ParamsAttrs;
        }

        /// <summary>
        /// The unknown signature has no arguments, so its argTypes stays null; the special one has
        /// three REFERENCE arguments.
        /// </summary>
        public static FunctionSignature CreateUnknown() { return new FunctionSignature(FuncItemType.UNKNOWN, null, true, ParamClass.VALUE, 0, ParamClass.VALUE); }
        public static FunctionSignature CreateSpecial() { return new FunctionSignature(FuncItemType.SPECIAL, "SPECIAL", true, ParamClass.REFERENCE, 3, ParamClass.REFERENCE); }

        public bool IsUnknown()
        {
            return this.kind == FuncItemType.UNKNOWN;
        }

        public bool IsSpecial()
        {
            return this.kind == FuncItemType.SPECIAL;
        }

    }

	internal class AttributeToken : UnionToken
	{
		public AttributeToken(Workbook  Excel) : base(Excel) { }

        public AttributeToken(Workbook Excel, OperandType flags, int payload) : base(Excel)
        {
            this.Flags = flags;
            this.Payload = payload;
        }

        public AttributeToken(Workbook Excel, SpaceType spaceType, int count) : base(Excel)
        {
            this.Flags = OperandType._tfv_space;
            // Packs spaceType into the low byte and count into the high byte, e.g. type value 1
            // with count 3 gives 0x0301; the mask keeps 16 bits.
            this.Payload = ((byte)spaceType | count << 8) & 0xFFFF;
        }

        OperandType _funcType;
        int _payload;
        List<FormulaToken> _arguments;
        List<int> _offsets;

		public OperandType Flags { get { return _funcType; } set { _funcType = value; } }
		public int Payload { get { return _payload; } set { _payload = value; } }

        /// <summary>
        /// The offsets and arguments lists exist only while the choose bit is set in Flags and are
        /// created on first use; otherwise these getters return null, so callers must test for it.
        /// </summary>
        public List<int> GetOffsets()
        {
            if ((_funcType & OperandType._tfv_choose) != 0)
            {
                if (_offsets == null)
                    _offsets = new List<int>();
                return _offsets;
            }
            return null;
        }

        public List<FormulaToken> GetArguments()
        {
            if ((_funcType & OperandType._tfv_choose) != 0)
            {
                if (_arguments == null)
                    _arguments = new List<FormulaToken>();
                return _arguments;
            }
            return null;
        }

        internal int GetArgCount()
        {
            // Exact equality, not a bit test: any other bit set alongside the space flag yields
            // zero. With payload 0x0301 the count is 3.
            if (this.Flags == OperandType._tfv_space)
                return this.Payload >> 8;
            return 0;
        }

        internal void SetArgCount(int count)
        {
            if (this.Flags == OperandType._tfv_space)
                this.Payload = count << 8 | this.Payload & 0xFF;
        }

        internal SpaceType GetFunction()
        {
            return (SpaceType)(this.Payload & 0xFF);
        }

        internal void SetFunction(SpaceType value)
        {
            this.Payload = (byte)value | this.Payload & 0xFF00;
        }

		public override int GetSize()
        {
            // The flag byte and 16-bit payload take three of the four bytes; with the choose bit,
            // Payload+1 two-byte offsets follow, so Payload 2 gives 4 + 6 = 10.
            if ((_funcType & OperandType._tfv_choose) != 0)
                return 4 + 2 * (this.Payload + 1);
            return 4;
        }

        public override TokenKind GetTokenType() { return TokenKind.Attribute2; }

		public override void Read(BinaryReader br)
		{
            base.Read(br);
            this.Flags = (OperandType)br.ReadByte();
            // Payload is read signed; the loop reads Payload+1 offsets to match GetSize, appending
            // them to any already in the list.
            this.Payload = br.ReadInt16();
            if ((_funcType & OperandType._tfv_choose) != 0)
            {
                for (int i = 0; i <= this.Payload; i++)
                    this.GetOffsets().Add(br.ReadUInt16());
            }
		}

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write((byte)this.Flags);
            bw.Write((short)this.Payload);
            // Writes every offset in the list, so the list must hold Payload+1 entries for the
            // output length to agree with GetSize.
            if ((_funcType & OperandType._tfv_choose) != 0)
            {
                for (int i = 0; i < this.GetOffsets().Count; i++)
                    bw.Write((ushort)this.GetOffsets()[i]);
            }
        }

        public override int GetPrecedence()
        {
            // Bits are tested in this order and the first set one decides, so a token with both
            // the if and sum bits gets 1, not 9; with no listed bit the base precedence applies.
            if ((_funcType & OperandType._tfv_none) != 0)
                return 0;
            if ((_funcType & OperandType._tfv_if) != 0)
                return 1;
            if ((_funcType & OperandType._tfv_choose) != 0)
                return 0;
            if ((_funcType & OperandType._tfv_goto) != 0)
                return 1;
            if ((_funcType & OperandType._tfv_sum) != 0)
                return 9;
            if ((_funcType & OperandType._tfv_baxcel) != 0)
                return 0;
            if ((_funcType & OperandType._tfv_space) != 0)
                return 0;
            return base.GetPrecedence();
        }

        public override string ToDisplayString()
        {
            StringBuilder sb = new StringBuilder();
            // Unlike GetPrecedence, every set bit appends its text, so the if and sum bits
            // together give IFSUM; the none and goto bits add nothing.
            if ((_funcType & OperandType._tfv_none) != 0)
                sb.Append(string.Empty);
            if ((_funcType & OperandType._tfv_if) != 0)
                sb.Append("IF");
            if ((_funcType & OperandType._tfv_choose) != 0)
                sb.Append("CHOOSE");
            if ((_funcType & OperandType._tfv_goto) != 0)
                sb.Append(string.Empty);
            if ((_funcType & OperandType._tfv_sum) != 0)
                sb.Append("SUM");
            if ((_funcType & OperandType._tfv_baxcel) != 0)
                sb.Append("ATTR(baxcel)");
            if ((_funcType & OperandType._tfv_space) != 0)
                sb.Append(" ");
            return sb.ToString();
        }

        public override string FormatArguments(string[] texts)
        {
            if ((_funcType & OperandType._tfv_none) != 0)
                return string.Empty;
            // A single SPECIAL-prefixed text becomes an IF call with GOTO removed, e.g.
            // SPECIAL(A1,GOTOB1) gives IF(A1,B1); an if token not matching this falls through to
            // the later checks.
            if ((_funcType & OperandType._tfv_if) != 0 && texts.Length == 1 && texts[0].StartsWith("SPECIAL"))
                return texts[0].Replace("SPECIAL", "IF").Replace("GOTO", string.Empty);
            if ((_funcType & OperandType._tfv_choose) != 0)
                return string.Empty;
            if ((_funcType & OperandType._tfv_goto) != 0 && texts.Length == 1)
                return string.Format("GOTO{0}", texts[0]);
            if ((_funcType & OperandType._tfv_sum) != 0)
                return base.FormatArguments(texts);
            if ((_funcType & OperandType._tfv_space) != 0)
            {
                StringBuilder sb = new StringBuilder();
                // Each text gets a leading space, so texts A1 and B1 give " A1 B1".
                for (int i = 0; i < texts.Length; i++ )
                {
                    sb.Append(" ");
                    sb.Append(texts[i]);
                }
                return sb.ToString();
            }

            return base.FormatArguments(texts);
        }
    }
}
