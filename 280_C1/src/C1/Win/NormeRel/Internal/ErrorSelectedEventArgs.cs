/*
 * Carries the ValidationError that ErrorActivated handlers receive; the error is null when no row
 * was selected.
 */
using System;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	internal class ErrorSelectedEventArgs : EventArgs
	{
		private ValidationError _validateErrorDescription;

		public ErrorSelectedEventArgs(ValidationError error)
		{
			_validateErrorDescription = error;
		}

		public ValidationError Error
		{
			get { return _validateErrorDescription; }
		}
	}
}
