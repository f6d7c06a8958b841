using System;
using System.Collections.Generic;
using System.Linq;

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents {
#else
namespace C1.WPF.RichTextBox.Documents {
#endif
    internal class CssRuleset
    {
        public List<CssSelector> Selectors { get; private set; }

        public Dictionary<CssProperty, object> Declarations { get; private set; }

        public CssRuleset(List<CssSelector> selectors, Dictionary<CssProperty, object> declarations)
        {
            this.Selectors = selectors;
            this.Declarations = declarations;
        }

        public bool Match(C1HtmlElement element)
        {
            foreach (var sel in Selectors)
            {
                if (sel.Match(element)) return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Represents single CSS selector.
    /// </summary>
    /// <remarks>
    /// Supported features:
    /// - universal selector (*),
    /// - type selector (div),
    /// - descendant selector (div p),
    /// - child selector (div &gt; p),
    /// - adjacent sibling selector (div+p),
    /// - general sibling selector (div~p),
    /// - ID selector (#id),
    /// - class selector (.class),
    /// - attribute selector (div[attr], div[attr=value], div[attr~=value], div[attr|=value], div[attr^=value], div[attr$=value], div[attr*=value], etc.)
    /// </remarks>
    internal class CssSelector
    {
        internal string Type { get; private set; }

        internal IEnumerable<CssSpecifier> Specifiers
        {
            get {
                return _specifiers;
            }
        }

        internal CssSelectorCombinator Combinator { get; private set; }

        internal CssSelector CombinationLeft { get; private set; }

        List<CssSpecifier> _specifiers = new List<CssSpecifier>();

        private CssSelector()
        {
            Type = "";
        }

        /// <summary>
        /// Deep-copies the left chain, so the new selector shares no CssSelector nodes with the
        /// source. The specifier objects themselves are shared.
        /// </summary>
        internal CssSelector(CssSelector selector)
        {
            Type = selector.Type;
            _specifiers.AddRange(selector.Specifiers);
            if (selector.CombinationLeft != null)
            {
                Combinator = selector.Combinator;
                CombinationLeft = new CssSelector(selector.CombinationLeft);
            }
        }

        internal CssSelector(string type, IEnumerable<CssSpecifier> specifiers)
        {
            this.Type = type;
            _specifiers.AddRange(specifiers);
        }

        /// <summary>
        /// Mutates the right selector in place and makes this selector its left side. The right
        /// selector is returned as the new chain head.
        /// </summary>
        internal CssSelector Combine(CssSelectorCombinator combinator, CssSelector combinationRight)
        {
            combinationRight.Combinator = combinator;
            combinationRight.CombinationLeft = this;
            return combinationRight;
        }

        /// <summary>
        /// Parses a chain of simple selectors joined by combinators, such as "div &gt; p.note". The
        /// returned selector is the rightmost part, and each part links to the one on its left
        /// through CombinationLeft. Returns null when the first simple selector is empty or
        /// invalid.
        /// </summary>
        internal static CssSelector Parse(TokenList tokens, ref int i)
        {
            CssSelector firstSelector = null;
            var combinator = CssSelectorCombinator.Descendant;
            while (true)
            {
                CssSelector selector = ParseSimpleSelector(tokens, ref i);
                // An empty selector after a combinator (e.g. trailing whitespace before "{") stops
                // parsing and returns the chain built so far.
                if (selector == null || (string.IsNullOrEmpty(selector.Type) && selector._specifiers.Count == 0))
                {
                    return firstSelector;
                }
                // Each new selector becomes the head of the chain. "a b > c" yields c, whose left
                // is b (Child), whose left is a (Descendant).
                firstSelector = firstSelector == null ? (selector) : firstSelector.Combine(combinator, selector);
                // Whitespace or a combinator char means another simple selector may follow. Any
                // other token, such as "," or "{", ends the chain and is left for the caller.
                if (tokens[i].Token != CssToken.S && tokens[i].Value != ">" && tokens[i].Value != "+" && tokens[i].Value != "~")
                {
                    return firstSelector;
                }
                i = SkipSpaces(tokens, i);
                combinator = ParseCombinator(tokens[i]);
                // The whitespace before a combinator was already skipped. Only an explicit
                // combinator token has to be consumed, along with the whitespace after it.
                if (combinator != CssSelectorCombinator.Descendant)
                {
                    i = SkipSpaces(tokens, i + 1);
                }
            }
        }

        private static CssSelectorCombinator ParseCombinator(CssTokenValue token)
        {
            switch (token.Value)
            {
                case ">":
                    return CssSelectorCombinator.Child;
                case "+":
                    return CssSelectorCombinator.Sibling;
                case "~":
                    return CssSelectorCombinator.GeneralSibling;
            }
            return CssSelectorCombinator.Descendant;
        }

        /// <summary>
        /// Returns a selector with an empty Type and no specifiers when nothing matched. Returns
        /// null on a malformed class or attribute specifier. Callers treat both as the end of a
        /// selector.
        /// </summary>
        private static CssSelector ParseSimpleSelector(TokenList tokens, ref int i)
        {
            CssSelector selector = new CssSelector();
            if (tokens[i].Token == CssToken.Ident ||
                (tokens[i].Token == CssToken.Char && tokens[i].Value == "*"))
            {
                selector.Type = tokens[i].Value;
                i++;
            }
            while (true)
            {
                switch (tokens[i].Token)
                {
                    case CssToken.Hash:
                        // id specifier
                        selector._specifiers.Add(new CssSpecifier("id", CssSpecifierOperator.Equals, tokens[i].Value.Substring(1)));
                        i++;
                        continue;
                    case CssToken.Char:
                        switch (tokens[i].Value)
                        {
                            case ".":
                                // class specifier
                                i++;
                                if (tokens[i].Token != CssToken.Ident)
                                {
                                    return null;
                                }
                                selector._specifiers.Add(new CssSpecifier("class", CssSpecifierOperator.Includes, tokens[i].Value));
                                i++;
                                continue;
                            case "[":
                                // attribute specifier
                                i = SkipSpaces(tokens, i + 1);
                                if (tokens[i].Token != CssToken.Ident)
                                {
                                    return null;
                                }
                                var attrib = tokens[i].Value;
                                i = SkipSpaces(tokens, i + 1);
                                var op = ParseOperator(tokens[i]);
                                var value = "";
                                // Without an operator, the attribute form is [attr]. A token that
                                // is not an operator is left in place, so it must be "]".
                                if (op != CssSpecifierOperator.Exists)
                                {
                                    i = SkipSpaces(tokens, i + 1);
                                    if (tokens[i].Token != CssToken.Ident && tokens[i].Token != CssToken.String && tokens[i].Token != CssToken.Number)
                                    {
                                        return null;
                                    }
                                    value = tokens[i].Value;
                                    i = SkipSpaces(tokens, i + 1);
                                }
                                if (tokens[i].Value != "]")
                                {
                                    return null;
                                }
                                i++;
                                selector._specifiers.Add(new CssSpecifier(attrib, op, value));
                                continue;
                        }
                        break;
                }
                return selector;
            }
        }

        private static CssSpecifierOperator ParseOperator(CssTokenValue token)
        {
            switch (token.Token)
            {
                case CssToken.PrefixMatch: return CssSpecifierOperator.PrefixMatch;
                case CssToken.SuffixMatch: return CssSpecifierOperator.SuffixMatch;
                case CssToken.SubstringMatch: return CssSpecifierOperator.SubstringMatch;
                case CssToken.Includes: return CssSpecifierOperator.Includes;
                case CssToken.DashMatch: return CssSpecifierOperator.DashMatch;
                case CssToken.Char:
                    if (token.Value == "=") return CssSpecifierOperator.Equals;
                    break;
            }
            // Any token that is not a recognized operator means a bare [attr] test.
            return CssSpecifierOperator.Exists;
        }

        private static int SkipSpaces(TokenList tokens, int i)
        {
            while (tokens[i].Token == CssToken.S) i++;
            return i;
        }

        /// <summary>
        /// The element must pass its own type and specifier tests before the combinator walks to
        /// related elements. Matching recurses leftward through the chain.
        /// </summary>
        public bool Match(C1HtmlElement element)
        {
            if (element == null) return false;

            if (!string.IsNullOrEmpty(Type) &&
                Type != "*" &&
                !string.Equals(element.Name, Type, System.StringComparison.OrdinalIgnoreCase))
                return false;

            foreach (var specifier in _specifiers)
            {
                string val;
                // A missing attribute fails every operator, including Exists. Attribute lookups
                // rely on specifier names being lowercase ("id", "class").
                if (!(element.Attributes.TryGetValue(specifier.Attribute, out val)))
                {
                    return false;
                }
                switch (specifier.Operator)
                {
                    case CssSpecifierOperator.Equals:
                        // The "type" value was stored unlowered by CssSpecifier, so it is compared
                        // case-sensitively. Other values were lowered, so they compare ignoring
                        // case.
                        if (specifier.Attribute == "type")
                        {
                            if (!val.Equals(specifier.Value)) return false;
                        }
                        else
                        {
                            if (!string.Equals(val, specifier.Value, StringComparison.OrdinalIgnoreCase)) return false;
                        }
                        break;
                    case CssSpecifierOperator.Includes:
                        if (!Includes(val, specifier.Value)) return false;
                        break;
                    case CssSpecifierOperator.DashMatch:
                        // Matches the value exactly or as a prefix followed by '-'. With "en",
                        // "en" and "en-US" match but "english" does not.
                        if (!val.StartsWith(specifier.Value, StringComparison.Ordinal) || val.Length > specifier.Value.Length && val[specifier.Value.Length] != '-') return false;
                        break;
                    case CssSpecifierOperator.PrefixMatch:
                        if (!val.StartsWith(specifier.Value, StringComparison.Ordinal)) return false;
                        break;
                    case CssSpecifierOperator.SuffixMatch:
                        if (!val.EndsWith(specifier.Value, StringComparison.Ordinal)) return false;
                        break;
                    case CssSpecifierOperator.SubstringMatch:
                        if (!val.Contains(specifier.Value)) return false;
                        break;
                }
            }
            if (CombinationLeft == null)
            {
                return true;
            }
            switch (Combinator)
            {
                case CssSelectorCombinator.Child:
                    return CombinationLeft.Match(element.Parent);
                case CssSelectorCombinator.Sibling:
                    if (element.Parent == null) return false;
                    C1HtmlElement prevElement = null;
                    // Only element children count when finding the immediately preceding sibling.
                    // Text and other nodes are ignored.
                    foreach (var e in element.Parent.Children.OfType<C1HtmlElement>())
                    {
                        if (e == element)
                        {
                            return (prevElement != null) && CombinationLeft.Match(prevElement);
                        }
                        prevElement = e;
                    }
                    return false;
                case CssSelectorCombinator.Descendant:
                    // Descendant tries every ancestor up to the root. Each try runs the full left
                    // chain, which can recurse again.
                    for (var parent = element.Parent; parent != null; parent = parent.Parent)
                    {
                        if (CombinationLeft.Match(parent))
                            return true;
                    }
                    return false;
                case CssSelectorCombinator.GeneralSibling:
                    if (element.Parent == null) return false;
                    // Only siblings before the element are tested, and the loop stops on reaching
                    // the element itself.
                    foreach (var e in element.Parent.Children.OfType<C1HtmlElement>())
                    {
                        if (e == element) break;
                        if (CombinationLeft.Match(e)) return true;
                    }
                    break;
                default:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Searches <paramref name="value"/> in <paramref name="list"/> (space-separated list) and returns true if it has found.
        /// </summary>
        private static bool Includes(string list, string value)
        {
            int i = 0;
            for (int j = 0; j < list.Length; j++)
            {
                var c = list[j];
                if (c == ' ')
                {
                    if (i == value.Length)
                        return true;
                    i = 0;
                }
                else if (i >= 0)
                {
                    if (i >= value.Length || char.ToLowerInvariant(c) != value[i])
                    {
                        i = -1;
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            // Checks the last word, which has no trailing space. An empty list matches only an
            // empty value.
            return i == value.Length;
        }
    }

    internal class CssSpecifier
    {
        public string Attribute { get; private set; }

        public string Value { get; private set; }

        public CssSpecifierOperator Operator { get; private set; }

        public CssSpecifier(string attribute, CssSpecifierOperator op, string value)
        {
            this.Attribute = attribute;
            this.Operator = op;
            // Every other value is lowercased at construction, so Match can compare it against
            // lowercased element text.
            if (attribute == "type" && op == CssSpecifierOperator.Equals)
            {
                // type attribute should be case-sensitive, e.g. <input type="text">
                this.Value = value;
            }
            else
            {
                this.Value = value.ToLowerInvariant();
            }
        }
    }

    /// <summary>
    /// Parses css stylesheet. Tokens is values split into lexers-like tokens:
    /// whitespaces counted as one token 'S', and all strings - as one token.
    /// </summary>
    /// <remarks>
    /// Supports declarations with properties and selectors.
    /// At-rules (@media, @import, @font-face and others - any @keyword) are skipped.
    /// </remarks>
    internal class CssStylesheet
    {
        public List<CssRuleset> Rulesets { get; private set; }

        public CssStylesheet()
        {
            Rulesets = new List<CssRuleset>();
        }

        public CssStylesheet(CssStylesheet stylesheet)
        {
            Rulesets = new List<CssRuleset>(stylesheet.Rulesets);
        }

        public static CssStylesheet Parse(string value)
        {
            var stylesheet = new CssStylesheet();
            if (string.IsNullOrEmpty(value))
            {
                return stylesheet;
            }
            var tokens = CssTokenizer.Tokenize(value, true);
            int i = 0;
            // Every branch must advance i. If no progress is made, parsing stops rather than
            // looping forever on a token it cannot consume.
            while (i < tokens.Count && tokens[i].Token != CssToken.Eof)
            {
                int initialPosition = i;
                switch (tokens[i].Token)
                {
                    case CssToken.AtKeyword:
                        i = SkipAtRule(tokens, i);
                        break;
                    case CssToken.S:
                    case CssToken.Cdo:
                    case CssToken.Cdc:
                        i++;
                        break;
                    case CssToken.Char:
                        if (tokens[i].Value == ";")
                        {
                            i++;
                            break;
                        }
                        // A bare ';' between rules is skipped. Any other char is tried as the
                        // start of a selector.
                        goto default;
                    default:
                        i = ParseRuleset(stylesheet, tokens, i);
                        break;
                }
                if (initialPosition == i) break;
            }
            return stylesheet;
        }

        public static Dictionary<CssProperty, object> ParseDeclarations(string value)
        {
            int position = 0;
            return ParseDeclarations(CssTokenizer.Tokenize(value, false), ref position);
        }

        private static int ParseRuleset(CssStylesheet stylesheet, TokenList tokens, int i)
        {
            List<CssSelector> selectors = ParseSelectors(tokens, ref i);
            // A rule with no selectors or no "{" is dropped. Any loose tokens are skipped, then a
            // following block, so one bad rule does not spoil later ones.
            if (selectors.Count == 0 || tokens[i].Value != "{")
            {
                return SkipBlock(tokens, SkipAny(tokens, i));
            }
            i++;
            var declarations = ParseDeclarations(tokens, ref i);
            // Rulesets with no usable declarations are discarded.
            if (declarations.Count > 0)
            {
                stylesheet.Rulesets.Add(new CssRuleset(selectors, declarations));
            }
            return i;
        }

        private static List<CssSelector> ParseSelectors(TokenList tokens, ref int i)
        {
            var selectors = new List<CssSelector>();
            while (i < tokens.Count)
            {
                var selector = CssSelector.Parse(tokens, ref i);
                // A selector must be followed by "," or "{". Anything else aborts the whole list,
                // which ParseRuleset then rejects.
                if (selector == null || (tokens[i].Value != "," && tokens[i].Value != "{")) break;
                selectors.Add(selector);
                if (tokens[i].Value == "{") break;
                i = SkipSpaces(tokens, i + 1);
            }
            return selectors;
        }

        private static Dictionary<CssProperty, object> ParseDeclarations(TokenList tokens, ref int i)
        {
            Dictionary<CssProperty, object> declarations = new Dictionary<CssProperty, object>();
            // Reads declarations up to "}" or Eof. A repeated property overwrites the earlier one,
            // and a shorthand may yield several entries.
            while (tokens[i].Token != CssToken.Eof && tokens[i].Value != "}")
            {
                int initialPosition = i;
                switch (tokens[i].Token)
                {
                    case CssToken.Ident:
                        var property = tokens[i].Value;
                        i = SkipSpaces(tokens, i + 1);
                        if (tokens[i].Value != ":")
                            goto default;

                        i = SkipSpaces(tokens, i + 1);
                        var values = CssProperty.Parse(property, tokens, ref i);
                        i = SkipSpaces(tokens, i);
                        foreach (var val in values)
                        {
                            declarations[val.Key] = val.Value;
                        }
                        // A declaration must end at ';', '}' or Eof. Trailing junk is skipped via
                        // the default branch, but the values already stored are kept.
                        if (tokens[i].Value == ";" || tokens[i].Value == "}" || tokens[i].Token == CssToken.Eof)
                            break;
                        goto default;
                    case CssToken.Char:
                        // A stray nested block inside declarations is skipped whole.
                        if (tokens[i].Value == "{")
                        {
                            i = SkipBlock(tokens, i);
                            break;
                        }
                        if (tokens[i].Value == ";")
                        {
                            i = SkipSpaces(tokens, i + 1);
                            break;
                        }
                        goto default;
                    case CssToken.S:
                        // when having an invalid declaration we may land in the middle of it.
                        // e.g. "color: red; barbaz; color: green;" - we are landing at " barbaz; ..."
                        i = SkipSpaces(tokens, i);
                        break;
                    default:
                        i = SkipAny(tokens, i);
                        break;
                }

                // Stops when no branch consumed a token, e.g. a char that SkipAny does not accept.
                if (initialPosition == i) break;
            }

            // Consumes the closing brace so the caller resumes after the rule.
            if (tokens[i].Value == "}")
                i = SkipSpaces(tokens, i + 1);
            return declarations;
        }

        private static int SkipAtRule(TokenList tokens, int i)
        {
            if (tokens[i].Token != CssToken.AtKeyword) return i;

            // Skips the at-rule prelude, then either its ';' terminator or its whole block.
            i = SkipAny(tokens, i + 1);
            if (tokens[i].Value == ";")
                i++;
            else
                i = SkipBlock(tokens, i);
            return SkipSpaces(tokens, i);
        }

        private static int SkipBlock(TokenList tokens, int i)
        {
            if (tokens[i].Value != "{") return i;

            i++;
            // Tracks nested braces so an inner "}" does not end the skip early. On unbalanced
            // input it stops at Eof.
            for (int balance = 1; tokens[i].Token != CssToken.Eof && balance > 0; i++)
            {
                if (tokens[i].Value == "{") balance++;
                if (tokens[i].Value == "}") balance--;
            }
            return SkipSpaces(tokens, i);
        }

        private static int SkipAny(TokenList tokens, int i)
        {
            // Stops at "{", "}", ";" and Eof, among others, so callers can resync at a structural
            // token.
            while (IsAny(tokens[i]))
                i++;
            return i;
        }

        private static int SkipSpaces(TokenList tokens, int i)
        {
            while (tokens[i].Token == CssToken.S)
                i++;
            return i;
        }

        private static bool IsAny(CssTokenValue value)
        {
            switch (value.Token)
            {
                case CssToken.Ident:
                case CssToken.AtKeyword:
                case CssToken.String:
                case CssToken.Hash:
                case CssToken.Number:
                case CssToken.Uri:
                case CssToken.UnicodeRange:
                case CssToken.S:
                case CssToken.Function:
                case CssToken.Includes:
                case CssToken.DashMatch:
                    return true;
                case CssToken.Char:
                    // Reads only the first char of the value. This assumes Char tokens are never
                    // empty.
                    switch (value.Value[0])
                    {
                        case '!':
                        case '%':
                        case '(':
                        case ')':
                        case '*':
                        case ',':
                        case '.':
                        case '/':
                        case ':':
                        case '=':
                        case '[':
                        case ']':
                            return true;
                    }
                    break;
            }
            return false;
        }
    }
}
