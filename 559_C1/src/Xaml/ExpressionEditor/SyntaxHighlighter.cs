/*
 * Finds highlight spans in expression text. InitRules sorts rules into one list per syntax type,
 * and Tokenize lazily runs each rule's regex over the whole text in a fixed order: keywords,
 * functions, fields, numbers, strings, then plain regex rules. Each rule scans on its own, so
 * tokens from different rules can overlap and come out in rule order rather than text order.
 * UpdateFields and UpdateFunctionss replace the word lists that decide which matches count as
 * fields and functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.ExpressionEditor
{
    internal class SyntaxHighlighter : IHighlighter
    {
        private List<KeyWordsRule> KeyWordsRules;
        private List<NumberRule> NumberRules;
        private List<StringRule> StringRules;
        private List<RegexRule> RegexRules;
        private List<FieldRule> FieldRules;
        private List<FunctionsRule> FunctionsRules;

        public SyntaxHighlighter()
        {
            KeyWordsRules = new List<KeyWordsRule>();
            NumberRules = new List<NumberRule>();
            StringRules = new List<StringRule>();
            RegexRules = new List<RegexRule>();
            FieldRules = new List<FieldRule>();
            FunctionsRules = new List<FunctionsRule>();
        }

        /// <summary>
        /// Rules are appended, so calling this twice adds them again; a SyntaxType without a case
        /// here is skipped.
        /// </summary>
        public void InitRules(List<BaseRule> rules)
        {
            foreach (var rule in rules)
            {
                switch (rule.SyntaxType)
                {
                    case SyntaxType.Regex:
                        RegexRules.Add(rule as RegexRule);
                        break;

                    case SyntaxType.Keyword:
                        KeyWordsRules.Add(rule as KeyWordsRule);
                        break;

                    case SyntaxType.Number:
                        NumberRules.Add(rule as NumberRule);
                        break;

                    case SyntaxType.String:
                        StringRules.Add(rule as StringRule);
                        break;

                    case SyntaxType.Field:
                        FieldRules.Add(rule as FieldRule);
                        break;
                    case SyntaxType.Functions:
                        FunctionsRules.Add(rule as FunctionsRule);
                        break;
                }
            }
        }

        public IEnumerable<Token> Tokenize(string scriptText)
        {
            // Runs lazily: nothing is matched until the result is enumerated, so rule and
            // word-list changes made before enumeration take effect.
            string text = scriptText;

            foreach (var rule in KeyWordsRules)
            {
                // A new compiled Regex is built for every rule on each enumeration.
                var matches = new Regex(rule.Expression, RegexOptions.IgnoreCase | RegexOptions.Compiled).Matches(text);
                foreach (var match in matches)
                {
                    // A match counts only if it equals a listed keyword ignoring case; each equal
                    // entry yields a token, so "and" listed twice gives two tokens for "AND".
                    // Functions and fields below follow the same check.
                    foreach (var word in rule.Keywords)
                    {
                        if (!String.Equals((match as Match).Value, word, StringComparison.CurrentCultureIgnoreCase)) continue;
                        yield return new Token((match as Match).Index, (match as Match).Length, rule);
                    }
                }
            }

            foreach (var rule in FunctionsRules)
            {
                var matches = new Regex(rule.Expression, RegexOptions.IgnoreCase | RegexOptions.Compiled).Matches(text);
                foreach (var match in matches)
                {
                    foreach (var word in rule.Functions)
                    {
                        if (!String.Equals((match as Match).Value, word, StringComparison.CurrentCultureIgnoreCase)) continue;
                        yield return new Token((match as Match).Index, (match as Match).Length, rule);
                    }
                }
            }

            foreach (var rule in FieldRules)
            {
                var matches = new Regex(rule.Expression, RegexOptions.IgnoreCase | RegexOptions.Compiled).Matches(text);
                foreach (var match in matches)
                {
                    foreach (var word in rule.Fields)
                    {
                        if (!String.Equals((match as Match).Value, word, StringComparison.CurrentCultureIgnoreCase)) continue;
                        yield return new Token((match as Match).Index, (match as Match).Length, rule);
                    }
                }
            }

            foreach (var rule in NumberRules)
            {
                var matches = new Regex(rule.Expression, RegexOptions.IgnoreCase | RegexOptions.Compiled).Matches(text);
                foreach (var match in matches)
                {
                    // Number, string and plain regex rules take every match without a word check.
                    yield return new Token((match as Match).Index, (match as Match).Length, rule);
                }
            }

            foreach (var rule in StringRules)
            {
                var matches = new Regex(rule.Expression, RegexOptions.IgnoreCase | RegexOptions.Compiled).Matches(text);
                foreach (var match in matches)
                {
                    yield return new Token((match as Match).Index, (match as Match).Length, rule);
                }
            }

            foreach (var rule in RegexRules)
            {
                var matches = new Regex(rule.Expression, RegexOptions.IgnoreCase | RegexOptions.Compiled).Matches(text);
                foreach (var match in matches)
                {
                    yield return new Token((match as Match).Index, (match as Match).Length, rule);
                }
            }
        }

        /// <summary>
        /// Every field rule gets the given list, which is read at the next enumeration of Tokenize.
        /// </summary>
        public void UpdateFields(List<string> fiels)
        {
            foreach (FieldRule fieldRule in FieldRules)
            {
                fieldRule.Fields = fiels;
            }
        }

        /// <summary>
        /// Every function rule gets the given list, which is read at the next enumeration of
        /// Tokenize.
        /// </summary>
        public void UpdateFunctionss(List<string> functions)
        {
            foreach (FunctionsRule fieldRule in FunctionsRules)
            {
                fieldRule.Functions = functions;
            }
        }
    }

    /// <summary>
    /// A span of the tokenized text: StartIndex and Length come from the regex match and Rule is
    /// the rule that matched; all three are set only by the constructor.
    /// </summary>
    public class Token
    {
        public Token(int startIndex, int length, BaseRule rule)
        {
            StartIndex = startIndex;
            Length = length;
            Rule = rule;
        }

        public BaseRule Rule { get; private set; }
        public int StartIndex { get; private set; }
        public int Length { get; private set; }
    }
}
