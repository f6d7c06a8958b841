using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>
    /// A validation result. A null value or <see cref="ValidationResult.Success" /> 
    /// indicates that validation passed.  
    /// Anything else indicates failure, and provides a text error message suitable for human
    /// consumption together with the names of the members that failed.
    /// </summary>
    public class ValidationResult
    {
        private string _errorMessage;
        private IEnumerable<string> _memberNames;

        /// <summary>
        /// Provides access to the singleton instance representing validation success.
        /// </summary>
        public static readonly ValidationResult Success;

        /// <summary>
        /// Constructor for a validation result.
        /// </summary>
        /// <param name="validationResult">Validation result to copy from.</param>
        protected ValidationResult(ValidationResult validationResult)
        {
            if (validationResult == null)
            {
                // Copying needs a source, so a null one throws instead of producing an empty
                // result.
                throw new ArgumentNullException();
            }

            _errorMessage = validationResult._errorMessage;
            // The member name sequence is shared with the source result, not copied.
            _memberNames = validationResult._memberNames;
        }

        /// <summary>
        /// Creates a new ValidationResult object with the supplied error message.
        /// </summary>
        /// <param name="errorMessage">
        /// User-visible error message.
        /// </param>
        public ValidationResult(string errorMessage)
            : this(errorMessage, null)
        {
        }

        /// <summary>
        /// Creates a new ValidationResult object with an error message and a list
        /// of members that have validation errors.
        /// </summary>
        /// <param name="errorMessage">
        /// User-visible error message.
        /// </param>
        /// <param name="memberNames">
        /// The list of member names with validation errors.
        /// </param>
        public ValidationResult(string errorMessage, IEnumerable<string> memberNames)
        {
            _errorMessage = errorMessage;
            // A null list becomes an empty array, so MemberNames is non-null whenever this
            // constructor is used.
            _memberNames = memberNames ?? new string[0];
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            // The message can be changed after construction; the member names cannot.
            set
            {
                _errorMessage = value;
            }
        }

        /// <summary>
        /// Returns the list of members that have validation errors.
        /// </summary>
        public IEnumerable<string> MemberNames
        {
            get
            {
                return _memberNames;
            }
        }
    }
}
