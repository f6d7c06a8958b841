/*
 * Editable mask position that holds at most one input symbol. The constructor takes its acceptance
 * rule from the owning mask by the prompt symbol. A committed value and a proposed value are kept
 * apart: while an edit is open, reads and writes go to the proposed value. BeginEdit copies the
 * committed value into it, EndEdit copies it back and CancelEdit discards it. An empty position
 * shows the mask's prompt presenter.
 */
using System;

namespace C1.Xaml
{
	internal class PromptToken : MaskToken
	{
		#region Fields

		private string _value;
		private readonly bool? _isUppercase;
		private readonly Func<string, bool> _matchDelegate;
		private string _proposedValue;

		#endregion Fields

		#region Ctor
		public PromptToken(TokenizedMask ownerMask, string symbol, bool? isUppercase) : base(ownerMask, symbol)
		{
			_isUppercase = isUppercase;

			// The owner's map lookup needs a known prompt symbol, so this token is only built for
			// symbols that IsPromptSymbol accepts.
			_matchDelegate = ownerMask.GetMatchPromptDelegate(symbol);
		}
		#endregion Ctor

		#region Overriden Members

		public override bool IsLiteral
		{
			get { return false; }
		}

		public bool? IsUppercase
		{
			get { return _isUppercase; }
		}
		#endregion Overriden Members

		#region Protected Properties

		public string Value
		{
			get
			{
				string result = IsEdit ? _proposedValue : _value;
				
				// An empty position shows the presenter, so OutputSymbol is never empty. IsEmpty
				// checks the stored field instead.
				return string.IsNullOrEmpty(result) ? OwnerMask.PromptPresenter : result;
			}
			set
			{
				// Writing the presenter symbol clears the position. A forced case is applied to
				// anything else, so "a" is stored as "A" when IsUppercase is true.
				var tempValue = OwnerMask.IsResetSymbol(value) ? null : value;
				if (tempValue != null && IsUppercase != null)
					tempValue = IsUppercase.Value ? tempValue.ToUpper() : tempValue.ToLower();

				if (IsEdit)
					_proposedValue = tempValue;
				else _value = tempValue;
			}
		}

		public override string OutputSymbol
		{
			get { return Value; }
		}

		public bool IsEmpty
		{
			get { return string.IsNullOrEmpty(IsEdit ? _proposedValue : _value);}
		}

		protected Func<string, bool> MatchDelegate
		{
			get { return _matchDelegate; }
		}

		protected string ProposedValue
		{
			get { return _proposedValue; }
		}
		#endregion Protected Properties
		
		#region Public Methods
		public void ClearValue()
		{
			Value = null;
		}

		public override bool MatchSymbol(string symbol)
		{
			// The presenter symbol is always accepted because writing it clears the value.
			return OwnerMask.IsResetSymbol(symbol) || MatchDelegate(symbol);
		}
		#endregion Public Methods

		#region Edit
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

		protected override void CancelEditInternal()
		{
			base.CancelEditInternal();
			_proposedValue = null;
		}
		#endregion Edit
	}
}
