/*
 * Concrete script error whose ErrorType enum name selects its localized text.
 */
using C1.ExpressionEditor.Localization;
using System;

namespace C1.ExpressionEditor.Engine
{
    /// <summary>
    /// Provides information for error in script
    /// </summary>
    public class ScriptErrorInfo : ErrorInfo
    {
        public ScriptErrorInfo(int position, int length, ErrorType type)
        {
            this.Position = position;
            this.Type = type;
            this.Length = length;
        }

        public ErrorType Type { get; private set; }

        public override string FullMessage
        {
            get
            {
                // The localized Message template receives the position as argument 0 and the error
                // text as argument 1.
                return String.Format(RuntimeStrings.Errors.Message, this.Position, RuntimeStrings.Errors.GetErrorByName(Type.ToString()));
            }
        }

        public override string Message
        {
            get
            {
                return RuntimeStrings.Errors.GetErrorByName(Type.ToString());
            }
        }

        /// <summary>
        /// Equal only when Type, Position and Length all match. Against any other object it falls
        /// back to the base comparison of position and length.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ScriptErrorInfo)
            {
                var error = obj as ScriptErrorInfo;
                return error.Type == this.Type && base.Equals(obj);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
