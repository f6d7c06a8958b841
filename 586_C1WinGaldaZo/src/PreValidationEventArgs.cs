/*
 * Carries the raw text under pre-validation, its PreValidation and an optional ErrorInfo to event
 * handlers, which report the outcome through Succeeded.
 */
using System;

namespace C1.Win.GaldaZo
{
	public class PreValidationEventArgs : EventArgs
	{
		private string text;
		private PreValidation preValidation;
		private ErrorInfo errorInfo;
		/// <summary>
		/// Defaults to true until a handler or caller sets it otherwise.
		/// </summary>
		private bool succeeded = true;

		internal PreValidationEventArgs(string text, PreValidation preValidation, ErrorInfo errorInfo)
		{
			this.text = text;
			this.preValidation = preValidation;
			this.errorInfo = errorInfo;
		}

		public string Text
		{
			get { return text; }
		}

		public PreValidation PreValidation
		{
			get { return preValidation; }
		}

		public ErrorInfo ErrorInfo
		{
			get { return errorInfo; }
		}

		public bool Succeeded
		{
			get { return succeeded; }
			set { succeeded = value; }
		}
	}
}
