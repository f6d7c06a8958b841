/*
 * Base for mask positions. Each token keeps its owner mask and the symbol it was parsed from.
 * Subclasses decide whether it is literal, what it accepts and what it outputs. A small edit state
 * lets the owner open, commit or cancel an edit on every token, with hooks that let subclasses
 * buffer their values in the meantime.
 */
using System.Globalization;

namespace C1.UWP.Input
{
    internal abstract class MaskToken
    {

        #region Public methods
        
        public MaskToken(TokenizedMask ownerMask, string symbol)
        {
            _ownerMask = ownerMask;
            _originalSymbol = symbol;
        }


        public TokenizedMask OwnerMask
        {
            get { return _ownerMask; }
        }

        public string OriginalSymbol 
        {
            get { return _originalSymbol; }
        }

        public abstract bool IsLiteral { get; }

        public abstract bool MatchSymbol(string symbol);

        public abstract string OutputSymbol { get; }

        #endregion Public methods

        #region Non-public
        
        protected CultureInfo Culture
        {
            get
            {
                // Culture always follows the owner mask, so tokens have no culture of their own.
                return OwnerMask.Culture;
            }
        }

        internal void BeginEdit()
        {
            // The counter only ever moves from 0 to 1, so a nested BeginEdit is ignored and a
            // single EndEdit or CancelEdit closes the edit.
            if (_editCounter == 0)
            {
                ++_editCounter;
                BeginEditInternal();
            }
        }

        internal void EndEdit()
        {
            // Without an open edit this call and CancelEdit have no effect, so an unmatched close
            // changes nothing.
            if (_editCounter > 0)
            {
                --_editCounter;
                if (_editCounter == 0)
                    EndEditInternal();
            }
        }

        internal void CancelEdit()
        {
            if (_editCounter > 0)
            {
                _editCounter = 0;
                CancelEditInternal();
            }
        }

        internal bool IsEdit { get { return _editCounter > 0; } }
        #endregion Non-public

        protected virtual void BeginEditInternal() { }
        protected virtual void EndEditInternal() { }
        protected virtual void CancelEditInternal() { }

        #region Members
        private readonly string _originalSymbol;
        private readonly TokenizedMask _ownerMask;
        private int _editCounter;
#endregion Members
}
}
