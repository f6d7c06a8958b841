/*
 * Defines the operator tokens of the formula tree and how they render as formula text.
 * OperationToken adds two members: an operand count, and a ToFormula method that renders from
 * operand strings the caller has already produced. UnaryToken builds its text in one of two ways:
 * from its own ToString followed by each child's Formula, or from the operand strings passed to
 * ToFormula. The plus, minus and no-op tokens use that behaviour unchanged. PercentToken and
 * ParenthesesToken override both methods to place their single operand inside or before their
 * symbol.
 */
using System;
using System.Linq;
using System.Text;

namespace C1.Xaml.Excel.Tokens
{
    internal abstract class OperationToken : Token
    {
        public OperationToken(C1XLBook book)
            : base(book)
        {
        }

        /// <summary>
        /// Every unary token here reports 1, since UnaryToken sets it and no subclass overrides it.
        /// ToFormula expects its operand strings in that count and order.
        /// </summary>
        public abstract int OperandCount { get; }
        public abstract int OperandSpace { get; }

        public abstract string ToFormula(string[] operands);
    }


    internal abstract class UnaryToken : OperationToken
    {
        public UnaryToken(C1XLBook book)
            : base(book)
        {
        }

        public override int OperandSpace { get { return 0; } }
        public override int OperandCount { get { return 1; } }
        public override bool IsBaseToken { get { return true; } }
        /// <summary>
        /// Starts from this token's own ToString text and appends each child's formula in order. A
        /// UnaryMinusToken whose child renders as 5 gives "-5". A NoneToken adds nothing, so its
        /// formula is just its children joined.
        /// </summary>
        public override string Formula
        {
            get
            {
                int count = Children.Count;
                StringBuilder sb = new StringBuilder(base.Formula);
                for (int i = 0; i < count; i++)
                    sb.Append(Children[i].Formula);

                return sb.ToString();
            }
        }

        /// <summary>
        /// Has the same shape as Formula but works on strings the caller has already rendered
        /// instead of on Children. "+" with operands {"A1"} gives "+A1", and an empty array leaves
        /// only the sign.
        /// </summary>
        public override string ToFormula(string[] operands)
        {
            StringBuilder sb = new StringBuilder(ToString());
            for (int i = 0; i < operands.Length; i++)
                sb.Append(operands[i]);
            return sb.ToString();
        }
    }

    internal class NoneToken : UnaryToken
    {
        public NoneToken(C1XLBook book)
            : base(book)
        {
        }
        public override TokenType Identifier { get { return TokenType.No; } }

        public override string ToString()
        {
            return string.Empty;
        }
    }
    internal class UnaryPlusToken : UnaryToken
    {
        public UnaryPlusToken(C1XLBook book)
            : base(book)
        {
        }
        public override TokenType Identifier { get { return TokenType.Uplus; } }
        public override string ToString()
        {
            return "+";
        }
    }
    internal class UnaryMinusToken : UnaryToken
    {
        public UnaryMinusToken(C1XLBook book)
            : base(book)
        {
        }
        
        public override TokenType Identifier { get { return TokenType.Uminus; } }
        public override string ToString()
        {
            return "-";
        }
    }
    // ptgPercent
    internal class PercentToken : UnaryToken
    {
        public PercentToken(C1XLBook book)
            : base(book)
        {
        }
        public override TokenType Identifier { get { return TokenType.Percent; } }
        public override string Formula
        {
            get
            {
                // A percent node must wrap exactly one child, and any other count throws
                // FormatException carrying the token type's name. Because % is postfix, the
                // child's text comes first, so a child of 12 gives "12%".
                if (Children.Count != 1)
                    throw new FormatException(Identifier.ToString());

                return Children[0].Formula + "%";
            }
        }
        /// <summary>
        /// Reads only operands[0], so an empty array throws IndexOutOfRangeException and any
        /// further operands are dropped.
        /// </summary>
        public override string ToFormula(string[] operands)
        {
            return operands[0] + "%";
        }
        public override string ToString()
        {
            return "%";
        }
    }
    // ptgParen
    internal class ParenthesesToken : UnaryToken
    {
        public ParenthesesToken(C1XLBook book)
            : base(book)
        {
        }
        public override TokenType Identifier { get { return TokenType.Paren; } }
        public override string Formula
        {
            get
            {
                // Applies the same one-child rule as PercentToken and wraps the child, so a child
                // rendering as A1+B1 yields (A1+B1). The "()" returned by ToString is not used by
                // this Formula or by ToFormula.
                if (Children.Count != 1)
                    throw new FormatException(Identifier.ToString());

                return "(" + Children[0].Formula + ")";
            }
        }
        public override string ToFormula(string[] operands)
        {
            return "(" + operands[0] + ")";
        }
        public override string ToString()
        {
            return "()";
        }
    }
}
