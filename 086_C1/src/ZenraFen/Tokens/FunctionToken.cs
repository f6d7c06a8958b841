/*
 * Fixed-argument function token of three bytes: header and a 16-bit function id. Built from a
 * name, it takes its parameter class from the signature's return type, where ArgumentFunctionToken
 * uses the first argument type.
 */
using System;
using System.IO;

namespace C1.ZenraFen.Tokens
{
    /// <summary>
    /// Tha class of PtgFunc.
    /// </summary>
    internal class FunctionToken : FuncTokenBase
    {
        public FunctionToken(Workbook doc)
            : base(doc)
        {
        }

        public FunctionToken(Workbook doc, string name)
            : base(doc)
		{
			FuncItemType = GetTypeByName(name);

			if (FuncItemType != FuncItemType.UNKNOWN)
			{
				FunctionSignature data = GetData(FuncItemType);
				// An unknown name or signature keeps the class set by the base constructor.
				if (!data.IsUnknown)
				{
					this.SetArrayType(data.returnType);
				}
			}
        }

		public override int TokenSize 
		{
			get
			{
				return 3;
			}
		}

		public override TokenKind Kind
		{
			get
			{
				return TokenKind.Func;
			}
		}
		
		public override void Read(System.IO.BinaryReader reader)
        {
			base.Read(reader);
			FuncItemType = (FuncItemType)reader.ReadInt16();
        }

		public override void Write(System.IO.BinaryWriter writer)
        {
			base.Write(writer);
            writer.Write((Int16)FuncItemType);
        }

    }
}
