using System;

namespace Win.LandeRo
{
    /// <summary>
	/// Arguments to the SpellError event.
	/// </summary>
	public class SpellErrorEventArgs : EventArgs
	{
		private ErrorTypeEnum errorType;
		private string errorDesc;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpellErrorEventArgs"/> class.
        /// </summary>
		public SpellErrorEventArgs()
		{
			// A default-built args reports NoErrors with an empty description.
			errorType = ErrorTypeEnum.NoErrors;
			errorDesc = "";
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="SpellErrorEventArgs"/> class.
        /// </summary>
        /// <param name="errorType">An <see cref="ErrorTypeEnum"/> representing the spell check error.</param>
        /// <param name="errorDesc">A <see cref="System.String"/> representing the error description.</param>
        public SpellErrorEventArgs(ErrorTypeEnum errorType, string errorDesc)
		{
			this.errorType = errorType;
			// The description is stored as passed, so it can be null, unlike the empty string the
			// default constructor sets.
			this.errorDesc = errorDesc;
		}

        /// <summary>
        /// <see cref="ErrorTypeEnum"/> value indicating the type of error
        /// </summary>
		public ErrorTypeEnum ErrorType
		{
			get
			{
				return errorType;
			}
			// Both values are writable, so a handler can change them.
			set
			{
				errorType = value;
			}
		}

        /// <summary>
        /// A string identifier for the type of error.
        /// </summary>
		public string ErrorDesc
		{
			get
			{
				return errorDesc;
			}
			set
			{
				errorDesc = value;
			}
		}
	}
}
