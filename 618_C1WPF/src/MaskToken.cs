/*
 * Models a parsed input mask as a sequence of tokens. Literal tokens always print their fixed
 * symbol. Prompt tokens hold one user-entered symbol, checked by a match delegate taken from the
 * owning TokenizedMask. Prompt tokens support a one-level edit transaction: BeginEdit copies the
 * committed value into a proposed value, writes during the edit go only to the proposed value,
 * EndEdit commits it and CancelEdit drops it. This lets the owner try a multi-token change and
 * roll it back. Culture, the prompt presenter and the reset-symbol rule all come from the owner
 * mask.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.WPF
{
    internal abstract class MaskToken
    {
        /// <summary>
        /// Stays at 0 or 1, because BeginEdit only increments from 0; a second BeginEdit during an
        /// edit is ignored, so one EndEdit ends it.
        /// </summary>
        private int _editCounter = 0;

        public abstract bool IsLiteral { get; }

        private readonly String _originalSymbol;
        private readonly TokenizedMask _ownerMask;
        public MaskToken(TokenizedMask ownerMask, String symbol)
        {
            _ownerMask = ownerMask;
            _originalSymbol = symbol;
        }

        public TokenizedMask OwnerMask
        {
            get { return _ownerMask; }
        }
        public String OriginalSymbol
        {
            get { return _originalSymbol; }
        }
        protected CultureInfo Culture
        {
            get { return OwnerMask.Culture; }
        }

        public abstract bool MatchSymbol(String symbol);
        public abstract String OutputSymbol { get; }

        internal void BeginEdit()
        {
            if(_editCounter == 0)
            {
                ++_editCounter;
                BeginEditInternal();
            }
        }

        /// <summary>
        /// Commits through EndEditInternal only on the step down to 0; calling it outside an edit
        /// does nothing.
        /// </summary>
        internal void EndEdit()
        {
            if(_editCounter > 0)
            {
                --_editCounter;
                if(_editCounter == 0)
                    EndEditInternal();
            }
        }

        /// <summary>
        /// Discards the open edit whatever the counter is, and does nothing when no edit is open.
        /// </summary>
        internal void CancelEdit()
        {
            if(_editCounter > 0)
            {
                _editCounter = 0;
                CancelEditInternal();
            }
        }

        internal bool IsEdit
        {
            get { return _editCounter > 0; }
        }

        protected virtual void BeginEditInternal()
        {}
        protected virtual void EndEditInternal()
        {}
        protected virtual void CancelEditInternal()
        {}
    }

    internal class PromptToken : MaskToken
    {
        private Nullable<bool> _isUppercase;
        private readonly Func<String, bool> _matchDelegate;

        private String _value = null;
        private String _proposedValue = null;

        public PromptToken(TokenizedMask ownerMask, String symbol, Nullable<bool> isUppercase)
            : base(ownerMask, symbol)
        {
            _isUppercase = isUppercase;
            _matchDelegate = ownerMask.GetMatchPromptDelegate(symbol);
        }

        public override bool IsLiteral
        {
            get { return false; }
        }

        public bool? IsUppercase
        {
            get { return _isUppercase; }
        }

        /// <summary>
        /// Reads the proposed value during an edit and the committed one otherwise; an empty slot
        /// reads as the owner's PromptPresenter, which is what gets displayed for it.
        /// </summary>
        public String Value
        {
            get {
                var v = IsEdit ? _proposedValue : _value;
                return string.IsNullOrEmpty(v) ? OwnerMask.PromptPresenter : v; 
            }
            set
            {
                // A reset symbol (the presenter or a space) is stored as null, which empties the
                // slot. Case forcing then applies with the owner's culture, e.g. "a" is stored as
                // "A" when IsUppercase is true.
                var newValue = OwnerMask.IsResetSymbol(value) ? null : value;

                var isUppercase = IsUppercase;
                if (newValue != null && isUppercase.HasValue)
                    newValue = isUppercase.Value ? newValue.ToUpper(Culture) : newValue.ToLower(Culture);

                if (IsEdit)
                    _proposedValue = newValue;
                else
                    _value = newValue;
            }
        }

        public override string OutputSymbol
        {
            get { return Value; }
        }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(IsEdit ? _proposedValue : _value); }
        }

        protected Func<String, bool> MatchDelegate
        {
            get { return _matchDelegate; }
        }

        protected String ProposedValue
        {
            get { return _proposedValue; }
        }

        public void ClearValue()
        {
            Value = null;
        }

        /// <summary>
        /// Reset symbols are always accepted, so a slot can be cleared even where the delegate
        /// would reject them.
        /// </summary>
        public override bool MatchSymbol(String symbol)
        {
            return OwnerMask.IsResetSymbol(symbol) || MatchDelegate(symbol);
        }

        protected override void BeginEditInternal()
        {
            base.BeginEditInternal();
            _proposedValue = _value;
        }
        protected override void EndEditInternal()
        {
            base.EndEditInternal();
            _value = _proposedValue;
        }
        /// <summary>
        /// Only the proposed value is dropped; the committed value stays as it was before
        /// BeginEdit.
        /// </summary>
        protected override void CancelEditInternal()
        {
            base.CancelEditInternal();
            _proposedValue = null;
        }
    }

    internal class LiteralToken : MaskToken
    {
        public LiteralToken(TokenizedMask ownerMask, String symbol)
            : base(ownerMask, symbol)
        {}
        public override bool IsLiteral
        {
            get { return true; }
        }

        public override string OutputSymbol
        {
            get { return OriginalSymbol; }
        }
        /// <summary>
        /// A literal accepts only a string equal to its own symbol.
        /// </summary>
        public override bool MatchSymbol(String symbol)
        {
            return symbol == OutputSymbol;
        }
    }

    // ReSharper disable once InconsistentNaming
    internal class MaskTokenCollection : List<MaskToken>
    {
        public MaskTokenCollection()
        {}
    }
}
