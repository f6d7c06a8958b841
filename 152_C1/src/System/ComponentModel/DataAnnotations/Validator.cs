using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>
    /// This static class is used to validate an instance of an object.
    /// </summary>
    internal static class Validator
    {
        /// <summary>
        /// Determines whether the specified object is valid. No checks are performed; the object is always reported as valid.
        /// </summary>
        /// <param name="instance">instance of the object to validate.</param>
        /// <param name="validationContext">context that describes the object to validate.</param>
        /// <param name="validationResults">Collection to hold the validation results. It can be null.</param>
        /// <param name="validateAllProperties">true to validate all properties.</param>
        /// <returns>Always true.</returns>
        public static bool TryValidateObject(object instance, ValidationContext validationContext, ICollection<ValidationResult> validationResults, bool validateAllProperties)
        {
            // Nothing is added to validationResults, so a passed collection stays as it was and
            // callers always see success.
            return true;
        }
    }
}
