/*
 * Holds one editable position in a mask. The owner mask supplies the match rule for its symbol at
 * construction, and an optional case mode converts each stored value. Values are double-buffered:
 * while MaskToken's edit state is open, reads and writes go to a proposed value that EndEdit
 * commits and CancelEdit drops. An empty value reads back as the owner's prompt presenter, and
 * writing the presenter empties the token.
 */
using System;
using C1.Core;

namespace C1.UWP.Input
{
    internal class PromptToken : MaskToken
    {
        #region Public members
        
        public PromptToken(TokenizedMask ownerMask, string symbol, bool? isUppercase)
            : base(ownerMask, symbol)
        {
            _isUppercase = isUppercase;
            // The rule is looked up once and stays fixed for this token's lifetime.
            _matchDelegate = ownerMask.GetMatchPromptDelegate(symbol);
        }

        public override bool IsLiteral
        {
            get { return false; }
        }

        public bool? IsUppercase
        {
            get
            {
                return _isUppercase;
            }
        }

        public string Value
        {
            get
            {
                String value = IsEdit ? _proposedValue : _value;
                // An empty or null value shows as the owner's current presenter, so use IsEmpty,
                // not Value, to test whether the prompt has content.
                return (!String.IsNullOrEmpty(value)) ? value : OwnerMask.PromptPresenter;
            }
            set
            {
                // Writing the presenter stores null, which empties the token. Otherwise the value
                // is upper- or lower-cased when a case mode is set, e.g. "b" becomes "B" under
                // uppercase.
                var originalValue = OwnerMask.IsResetSymbol(value) ? null : value;
                bool? _isUppercase = IsUppercase;
                if (originalValue != null && _isUppercase.HasValue)
                    originalValue = _isUppercase.Value ? originalValue.ToUpper() : originalValue.ToLower();

                // During an edit only the proposed value changes; the committed value waits for
                // EndEdit.
                if (IsEdit)
                    _proposedValue = originalValue;
                else
                    _value = originalValue;
            }
        }

        public override string OutputSymbol
        {
            get { return Value; }
        }

        public bool IsEmpty
        {
            get
            {
                string value = IsEdit ? _proposedValue : _value;
                return String.IsNullOrEmpty(value);
            }
        }

        public void ClearValue()
        {
            Value = null;
        }

        public override bool MatchSymbol(string symbol)
        {
            // The presenter is always accepted, because writing it clears the prompt.
            return OwnerMask.IsResetSymbol(symbol) || MatchDelegate.Invoke(symbol);
        }
        #endregion Public members

        #region Non-public members
        protected Func<string, bool> MatchDelegate
        {
            get { return _matchDelegate; }
        }

        protected string ProposedValue { get { return _proposedValue; } }

        protected override void BeginEditInternal()
        {
            base.BeginEditInternal();
            // The edit starts from the committed value, so a token left untouched commits its old
            // value unchanged at EndEdit.
            _proposedValue = _value;
        }

        protected override void EndEditInternal()
        {
            base.EndEditInternal();
            _value = _proposedValue;
        }

        protected override void CancelEditInternal()
        {
            base.CancelEditInternal();
            // Only the proposed value is dropped; _value keeps what was last committed.
            _proposedValue = null;
        }
        #endregion Non-public members

        #region Members
        private string _value;
        private bool? _isUppercase;

        private readonly Func<string, bool> _matchDelegate;

        private string _proposedValue;
        #endregion Members
    }
}
