using System.Collections.Generic;

namespace C1.ExpressionEditor.Engine.Lexer
{
#pragma warning disable CA1801

	/// <summary>
	/// Function callbacks receive their arguments as unevaluated Expression nodes, in call order.
	/// </summary>
	internal delegate object ScriptEngineFunction(List<Expression> parms);

	/// <summary>
	/// Token types used in the parse tree
	/// </summary>
	#region ** enumerations

	internal enum TKTYPE
	{
		/// <summary>
		/// Groups the operator kinds of TKID; COMPARE, ADDSUB and MULDIV match the comment groups
		/// there.
		/// </summary>
		COMPARE,
		ADDSUB,
		MULDIV,
		GROUP,
		LITERAL,		// ATOM
		IDENTIFIER,     //  ID
		LOGIC,
	}

    /// <summary>
    /// Token key used in the parse tree
    /// </summary>
    internal enum TKID
    {
        // COMPARE
        GT, LT, GE, LE, EQ, NE,
        // ADDSUB
        ADD, SUB, CONCAT,
        // MULDIV
        MUL, DIV, DIVINT, MOD,
        // LOGIC
        AND, OR, NOT, LIKE, IN,
        // GROUP
        OPEN, CLOSE,
        // PUNCTUATION
        END, COMMA, PERIOD,
        // OPERAND_PLACEHOLDER
        ATOM,
    }
	#endregion
}
