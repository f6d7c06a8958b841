/*
 * Carries a value under post-validation, its PostValidation and an optional ErrorInfo to the
 * validating handler. PostValidation.Validate then calls the validated handler only if Succeeded
 * is still true.
 */
using System;

namespace C1.Win.GaldaZo
{
	public class PostValidationEventArgs : EventArgs
	{
		private object value;
		private PostValidation postValidation;
		private ErrorInfo errorInfo;
		/// <summary>
		/// Starts true, so a validating handler that leaves it unchanged accepts the value.
		/// </summary>
		private bool succeeded = true;

		internal PostValidationEventArgs(object value, PostValidation postValidation, ErrorInfo errorInfo)
		{
			this.value = value;
			this.postValidation = postValidation;
			this.errorInfo = errorInfo;
		}

		public object Value
		{
			get { return value; }
		}

		public PostValidation PostValidation
		{
			get { return postValidation; }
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
