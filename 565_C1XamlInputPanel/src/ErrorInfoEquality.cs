/*
 * Treats two ErrorInfo objects as equal when content, input name and error type match; the hash
 * comes from the ToString text, with 0 for null.
 */
using System.Collections.Generic;

namespace C1.Xaml.InputPanel
{
    internal class ErrorInfoEquality : IEqualityComparer<ErrorInfo>
    {
        public bool Equals(ErrorInfo x, ErrorInfo y)
        {
            return x.ErrorContent == y.ErrorContent && x.ErrorInputName == y.ErrorInputName && x.ErrorType == y.ErrorType;
        }

        public int GetHashCode(ErrorInfo obj)
        {
            if (obj == null)
            {
                return 0;
            }
            return obj.ToString().GetHashCode();
        }
    }
}
