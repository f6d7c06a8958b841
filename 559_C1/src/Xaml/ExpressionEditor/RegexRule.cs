/*
 * Rule types for highlighting: a RegexRule carries a pattern tagged Regex, RuleCollection is a
 * plain list of rules, and StringRule fixes a pattern for double-quoted text with backslash
 * escapes and no raw line breaks, tagged String.
 */
using System.Collections.Generic;

namespace C1.Xaml.ExpressionEditor
{
    public class RegexRule : BaseRule
    {
        public RegexRule() : this("") { }

        public RegexRule(string expression)
        {
            SyntaxType = SyntaxType.Regex;
            Expression = expression;
        }

        public string Expression { get; set; }
    }

    public class RuleCollection : List<BaseRule> { }

    public class StringRule : RegexRule
    {
        public StringRule() : base(@"""[^""\\\r\n]*(?:\\.[^""\\\r\n]*)*""")
        {
            SyntaxType = SyntaxType.String;
        }
    }
}
