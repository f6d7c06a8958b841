/*
 * Abstract base for errors located in the expression text by Position and Length; derived types
 * supply the short and formatted messages.
 */
using System;

namespace C1.ExpressionEditor.Engine
{
    /// <summary>
    /// Provides information for error in script
    /// </summary>
    public abstract class ErrorInfo
    {
        public int Length { get; protected set; }
        public int Position { get; protected set; }

        public abstract string FullMessage { get; }

        public abstract string Message { get; }

        /// <summary>
        /// Any two ErrorInfo objects with the same Position and Length are equal here, whatever
        /// their derived type or message.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ErrorInfo)
            {
                ErrorInfo error = (ErrorInfo)obj;
                return error.Position == this.Position && error.Length == this.Length;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
