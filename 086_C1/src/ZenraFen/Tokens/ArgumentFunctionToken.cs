/*
 * Variable-argument function token holding a function id and an explicit argument count. When the
 * name is known, it takes its parameter class from the signature's first argument type. It
 * occupies four bytes: the header, one count byte and a 16-bit function id.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Tha class of PtgFuncVar.
    /// </summary>
    internal class ArgumentFunctionToken : FuncTokenBase
    {
		int m_paramCounts = 0;

		public ArgumentFunctionToken(Workbook doc)
			: base(doc)
		{
		}

		public ArgumentFunctionToken(Workbook doc, string name, int paramCounts)
            : base(doc)
		{
			m_paramCounts = paramCounts;
			FuncItemType = GetTypeByName(name);

			if (FuncItemType != FuncItemType.UNKNOWN)
			{
				FunctionSignature data = GetData(FuncItemType);
				// An unknown signature, or one without argument types, leaves the class set by the
				// base.
				if (!data.IsUnknown && data.argTypes != null && data.argTypes.Length > 0)
				{
					this.SetArrayType(data.argTypes[0]);
				}
			}
        }

		public override int TokenSize 
		{
			get
			{
				return 4;
			}
		}

		public override int ArgumentCount 
		{
			get
			{
				return m_paramCounts;
			}
		}

		public override TokenKind Kind
		{
			get
			{
				return TokenKind.FuncVar;
			}
		}
	
		public override void Read(System.IO.BinaryReader reader)
        {
			base.Read(reader);
			m_paramCounts = reader.ReadByte();
            FuncItemType = (FuncItemType)reader.ReadInt16();
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            base.Write(writer);
            // The count is cast to a byte, so only counts up to 255 survive a write.
            writer.Write((byte)m_paramCounts);
            writer.Write((Int16)FuncItemType);
        }
    }
}
