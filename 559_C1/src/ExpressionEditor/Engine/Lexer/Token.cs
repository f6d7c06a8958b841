using System;

namespace C1.ExpressionEditor.Engine.Lexer
{
	///<summary>
	/// Token used in the parse tree
	///</summary>
	internal class Token
	{
		/// <summary>
		/// Specific operator or punctuation key; ATOM marks an operand.
		/// </summary>
		public TKID ID;
		public TKTYPE Type;
		/// <summary>
		/// Literal or identifier payload, stored as given, without conversion.
		/// </summary>
		public object Value;

		public Token(object value, TKID id, TKTYPE type)
		{
			this.Value = value;
			this.ID = id;
			this.Type = type;
		}
    }
}
