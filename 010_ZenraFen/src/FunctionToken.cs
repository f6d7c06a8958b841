/*
 * Abstract base for function-style tokens, which print their ToString name followed by a
 * parenthesised, comma-separated argument list. Text builds the list from child tokens and Format
 * builds it from caller-supplied strings. By default the token takes no operands; subclasses
 * override OperandCount when they need some.
 */
using System;
using System.Text;
using C1.ZenraFen;

abstract class FunctionToken : OperatorToken
{
    public FunctionToken(C1XLBook book) : base(book) { }

    public override bool IsOperator
    {
        get { return true; }
    }

    public override int OperandCount
    {
        get { return 0; }
    }

    public override int ExtraOperandCount
    {
        get { return 0; }
    }

    public override string Text
    {
        get
        {
            // Each argument has its trailing whitespace trimmed, and with no children only the
            // name is returned; name SUM with children "A1 " and "B2" gives "SUM(A1,B2)".
            int cnt = Children.Count;
            StringBuilder f = new StringBuilder(ToString());
            if (cnt == 1 && (this is AttrToken) && (((AttrToken)this).Flags & XLAttrOptions.optbool) != 0) // special case
                return string.Format(";{0}", Children[0].Text);
            if (cnt > 0)
            {
                f.Append('(');
                for (int i = 0; i < cnt; i++)
                {
                    if (i > 0)
                        f.Append(',');
                    f.Append(Children[i].Text.TrimEnd());
                }
                f.Append(')');
            }
            return f.ToString();
        }
    }

    public override string Format(string[] blockFormulas)
    {
        StringBuilder f = new StringBuilder(ToString());
        // blockFormulas must not be null; an AttrToken with the bool flag and exactly one block
        // prints as a semicolon followed by that block.
        if (blockFormulas.Length == 1 && (this is AttrToken) && (((AttrToken)this).Flags & XLAttrOptions.optbool) != 0) // special case
            return string.Format(";{0}", blockFormulas[0]);
        if (blockFormulas.Length > 0)
        {
            f.Append('(');
            for (int i = 0; i < blockFormulas.Length; i++)
            {
                if (i > 0)
                    f.Append(',');
                f.Append(blockFormulas[i].TrimEnd());
            }
            f.Append(')');
        }
        return f.ToString();
    }
} // FunctionToken
