/*
 * Abstract base for one position in a tokenized mask. Each token keeps the symbol it was built
 * from and the owning mask, whose culture it uses. Derived tokens say whether they are literal,
 * which input symbols they accept and what they show. A small edit counter lets the owning mask
 * open, commit or cancel an edit on every token, with the hooks at the end left for derived tokens
 * to override.
 */
using System.Globalization;

namespace C1.Xaml
{
	internal abstract class MaskToken
	{
		#region Fields

		private readonly string _originalSymbol;
		private readonly TokenizedMask _ownerMask;
		private int _editCounter;

		#endregion Fields

		#region Ctor

		public MaskToken(TokenizedMask ownerMask, string symbol)
		{
			_ownerMask = ownerMask;
			_originalSymbol = symbol;
		}
		#endregion Ctor

		#region Protected Properties

		public TokenizedMask OwnerMask
		{
			get { return _ownerMask; }
		}

		public string OriginalSymbol
		{
			get { return _originalSymbol; }
		}

		protected CultureInfo Culture
		{
			get { return OwnerMask.Culture; }
		}
		#endregion Protected Properties

		#region Public Virtual Members

		public abstract bool IsLiteral
		{
			get;
		}

		public abstract bool MatchSymbol(string symbol);

		public abstract string OutputSymbol
		{
			get;
		}
		#endregion Public Virtual Members

		#region Edit						

		/// <summary>
		/// Only the first call opens an edit. A second call while editing is ignored, so one
		/// EndEdit or CancelEdit closes it.
		/// </summary>
		internal void BeginEdit()
		{
			if (_editCounter == 0)
			{
				_editCounter++;
				BeginEditInternal();
			}
		}

		/// <summary>
		/// Does nothing when no edit is open. Otherwise it commits through EndEditInternal once the
		/// counter falls back to zero.
		/// </summary>
		internal void EndEdit()
		{
			if (_editCounter > 0)
			{
				_editCounter--;
				if (_editCounter == 0)
					EndEditInternal();
			}
		}

		/// <summary>
		/// Resets the counter in one step, so any open edit ends with CancelEditInternal and
		/// EndEditInternal is not called.
		/// </summary>
		internal void CancelEdit()
		{
			if (_editCounter > 0)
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
		{
		}

		protected virtual void EndEditInternal()
		{
		}

		protected virtual void CancelEditInternal()
		{
		}
		#endregion Edit
	}
}
