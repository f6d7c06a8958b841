/*
 * Completes the full-text filter by mapping its settings to and from an Expression. The getter
 * builds a Contains TextExpression only when text is present, which matches IsApplied. The setter
 * accepts either a TextExpression or a non-negated Contains OperationExpression; anything else,
 * null included, resets the filter. Reset clears all three settings and then raises the value
 * change.
 */
using System;
using C1.DataCollection;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Provides a basic full-text filter.
    /// </summary>
    public partial class FullTextFilter: Filter
    {
        /// <summary>
        /// Defaults to 300 milliseconds.
        /// </summary>
        public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(300);

        #region ctor
        /// <summary>
        /// Starts with an empty property name; the initializer assigns PropertyName afterwards.
        /// </summary>
        public FullTextFilter() : base(String.Empty, false) { }
        #endregion
        public override Expression Expression
        {
            get
            {
                return String.IsNullOrEmpty(_text) ? null :
                    new TextExpression
                    {
                        Value = _text,
                        MatchCase = _matchCase,
                        MatchWholeWord = _matchWholeWord,
                        PropertyName = PropertyName,
                        FilterOperation = FilterOperation.Contains
                    };
            }
            set
            {
                switch (value)
                {
                    case TextExpression expression:
                        Text = expression.Value as string;
                        MatchCase = expression.MatchCase;
                        MatchWholeWord = expression.MatchWholeWord;
                        break;
                    // Example: a Contains operation with value "abc" sets Text to "abc" and turns
                    // both flags off; a value that is not a string leaves Text null.
                    case OperationExpression operation when !operation.Not && operation.FilterOperation == FilterOperation.Contains:
                        Text = operation.Value as String;
                        MatchCase = false; // default value
                        MatchWholeWord = false; // default value
                        break;
                    default:
                        // Reset is called with its default applyFilter of false.
                        Reset();
                        break;
                }
            }
        }
        public override bool IsApplied
        {
            get
            {
                return !string.IsNullOrEmpty(_text);
            }
        }

        public override void Reset(bool applyFilter = false)
        {
            Text = null;
            MatchCase = false;
            MatchWholeWord = false;

            ApplyFilter(applyFilter);
        }
    }
}
