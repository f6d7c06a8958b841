/*
 * Abstract base for the two-operand operators, which print their ToString symbol between the left
 * and right formula text. OperandCount is 2, and when fewer strings are supplied, Format falls
 * back to prefix form or to the bare symbol.
 */
using System;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

abstract class BinaryOperatorToken : OperatorToken
{
    public BinaryOperatorToken(C1XLBook book) : base(book) { }

    public override bool IsOperator
    {
        get { return true; }
    }

    public override int OperandCount
    {
        get { return 2; }
    }

    public override int ExtraOperandCount
    {
        get { return 0; }
    }

    public override string Text
    {
        get
        {
            // The second child is printed before the first, so children are held right operand
            // first; any other child count throws.
            int n = Children.Count;
            if (n == 2)
                return Children[1].Text + base.Text + Children[0].Text;
            else if (n == 1)
                return base.Text + Children[0].Text;
            throw new FormatException(Kind.ToString());
        }
    }

    public override string Format(string[] blockFormulas)
    {
        // With one block the symbol becomes a prefix, so "-" and "A1" give "-A1"; with null or no
        // blocks only the symbol is returned.
        if (blockFormulas == null || blockFormulas.Length < OperandCount)
        {
            if (blockFormulas != null && blockFormulas.Length == 1)
                return ToString() + blockFormulas[0];
            return ToString();
        }
        // Only the first two blocks are used; any extra strings are ignored.
        return blockFormulas[0] + ToString() + blockFormulas[1];
    }
} // BinaryOperatorToken
