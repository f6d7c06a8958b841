/*
 * Defines the kinds of entry a parse log holds, each with a severity and a message. Value-carrying
 * entries store their data in fields and build Message on demand, some from localized format
 * strings. Equality runs down a chain: each IsSame override first calls its base, which at the
 * root demands the exact same runtime type and severity, and then compares its own fields. Two
 * entries are therefore the same only if every field along the inheritance chain matches.
 * Operation entries point at an OperationBase; Log uses them to bracket the entries logged within
 * an operation.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GrapeCity.Documents.Pdf.Log
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class LogEntryBase
    {
        /// <summary>
        /// Set at construction and, for Begin entries, rewritten later by Log.EndOperation through
        /// the internal setter.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("Severity")]
        private LogEntrySeverity _severity;

        public abstract string Message
        {
            get;
        }

        /// <summary>
        /// Leaves the severity at the enum's default value.
        /// </summary>
        internal LogEntryBase()
        {
        }

        public LogEntryBase(LogEntrySeverity severity)
        {
            this._severity = severity;
        }

        /// <summary>
        /// Uses GetType so an instance never matches one of a base or derived type, even when the
        /// shared fields agree. Overrides extend this check rather than replace it.
        /// </summary>
        public virtual bool IsSame(LogEntryBase other)
        {
            return other != null && this.GetType() == other.GetType() && this._severity == other._severity;
        }

        /// <summary>
        /// Two nulls count as the same; null and non-null do not.
        /// </summary>
        public static bool IsSame(LogEntryBase v1, LogEntryBase v2)
        {
            if (v1 == null)
                return v2 == null;

            if (v2 == null)
                return false;

            return v1.IsSame(v2);
        }

        public LogEntrySeverity Severity
        {
            get
            {
                return this._severity;
            }

            internal set
            {
                this._severity = value;
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class LogEntry : LogEntryBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute("Message")]
        [System.ComponentModel.DefaultValueAttribute(null)]
        private string _message;

        internal LogEntry()
        {
        }

        public LogEntry(LogEntrySeverity severity, string message) : base(severity)
        {
            this._message = message;
        }

        /// <summary>
        /// Compares messages with string ==, which is ordinal, so two null messages also match.
        /// </summary>
        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var te = other as LogEntry;
                if (te != null)
                {
                    return this._message == te._message;
                }
            }

            return false;
        }

        public override string Message
        {
            get
            {
                return this._message;
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class LogEntryException : LogEntry
    {
        [System.Xml.Serialization.XmlElementAttribute("Exception")]
        private Common.ExceptionInfo _exception;

        internal LogEntryException()
        {
        }

        /// <summary>
        /// Takes the message from exception.Message, so the exception must not be null.
        /// </summary>
        public LogEntryException(LogEntrySeverity severity, Exception exception) : base(severity, exception.Message)
        {
            this._exception = new Common.ExceptionInfo(exception);
        }

        /// <summary>
        /// Joins the caller's text and the exception's message with CRLF; "Bad font" and "Stream
        /// ended" give "Bad font\r\nStream ended".
        /// </summary>
        public LogEntryException(LogEntrySeverity severity, string message, Exception exception) : base(severity, message + "\r\n" + exception.Message)
        {
            this._exception = new Common.ExceptionInfo(exception);
        }

        /// <summary>
        /// Defaults to Critical severity.
        /// </summary>
        public LogEntryException(Exception exception) : this(LogEntrySeverity.Critical, exception)
        {
        }

        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var te = other as LogEntryException;
                if (te != null)
                {
                    // Leaves comparison of the captured exception details to ExceptionInfo.IsSame.
                    return Common.ExceptionInfo.IsSame(this._exception, te._exception);
                }
            }

            return false;
        }

        public Common.ExceptionInfo Exception
        {
            get
            {
                return this._exception;
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class LogEntryOperation: LogEntryBase
    {
        [System.Xml.Serialization.XmlElementAttribute("Operation")]
        private OperationBase _operation;

        internal LogEntryOperation()
        {
        }

        /// <summary>
        /// Starts at Info severity; Log.EndOperation may raise it on Begin entries.
        /// </summary>
        public LogEntryOperation(OperationBase operation) : base(LogEntrySeverity.Info)
        {
            this._operation = operation;
        }

        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var oe = other as LogEntryOperation;
                if (oe != null)
                {
                    // Compares the operations by content, whereas Log.EndOperation matches its
                    // Begin entry by reference.
                    return OperationBase.IsSame(this._operation, oe._operation);
                }
            }

            return false;
        }

        public OperationBase Operation
        {
            get
            {
                return this._operation;
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class LogEntryOperationBegin : LogEntryOperation
    {
        internal LogEntryOperationBegin()
        {
        }

        public LogEntryOperationBegin(OperationBase operation) : base(operation)
        {
        }

        public override string Message
        {
            get
            {
                // Message depends on the operation's Description, so it needs a non-null
                // operation.
                return "Begin. " + this.Operation.Description;
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class LogEntryOperationEnd : LogEntryOperation
    {
        internal LogEntryOperationEnd()
        {
        }

        public LogEntryOperationEnd(OperationBase operation) : base(operation)
        {
        }

        public override string Message
        {
            get
            {
                return "End. " + this.Operation.Description;
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class LogEntryFailedToResolveReference : LogEntryException
    {
        [System.Xml.Serialization.XmlAttributeAttribute("ObjID")]
        private PdfObjID _objID;

        internal LogEntryFailedToResolveReference()
        {
        }

        /// <summary>
        /// Fixed at Warning severity. The base message holds only the exception's text, but Message
        /// below rebuilds the text with the object ID.
        /// </summary>
        public LogEntryFailedToResolveReference(Exception exception, PdfObjID objID) : base(LogEntrySeverity.Warning, exception)
        {
            this._objID = objID;
        }

        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var re = other as LogEntryFailedToResolveReference;
                if (re != null)
                {
                    // The chain has already compared type, severity, the exception-derived message
                    // and the exception info; this adds the object ID.
                    return this._objID == re._objID;
                }
            }

            return false;
        }

        public PdfObjID ObjID
        {
            get
            {
                return this._objID;
            }
        }

        public override string Message
        {
            get
            {
                return string.Format("Can not resolve reference to [{0}] PDF object.\r\n{1}", this._objID, this.Exception.Message);
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal abstract class LogEntryInvalidValueBase : LogEntryBase
    {
        [System.Xml.Serialization.XmlElementAttribute("Value")]
        private Common.ValueInfo _value;

        internal LogEntryInvalidValueBase()
        {
        }

        /// <summary>
        /// Wraps the offending value in a ValueInfo and fixes severity at Warning.
        /// </summary>
        public LogEntryInvalidValueBase(object value) : base(LogEntrySeverity.Warning)
        {
            this._value = new Common.ValueInfo(value);
        }

        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var te = other as LogEntryInvalidValueBase;
                if (te != null)
                {
                    // Leaves comparison of the stored values to ValueInfo.IsSame.
                    return Common.ValueInfo.IsSame(this._value, te._value);
                }
            }

            return false;
        }

        public Common.ValueInfo Value
        {
            get
            {
                return this._value;
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal abstract class LogEntryInvalidValueCommon : LogEntryInvalidValueBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute("ErrorDesc")]
        private string _errorDesc;

        internal LogEntryInvalidValueCommon()
        {
        }

        public LogEntryInvalidValueCommon(object value, string errorDesc) : base(value)
        {
            this._errorDesc = errorDesc;
        }

        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var ia = other as LogEntryInvalidValueCommon;
                if (ia != null)
                {
                    // Adds the error description to the value comparison done by the base classes.
                    return this._errorDesc == ia._errorDesc;
                }
            }

            return false;
        }

        public string ErrorDesc
        {
            get
            {
                return this._errorDesc;
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class LogEntryInvalidDictValue : LogEntryInvalidValueCommon
    {
        [System.Xml.Serialization.XmlAttributeAttribute("Key")]
        private string _key;

        internal LogEntryInvalidDictValue()
        {
        }

        public LogEntryInvalidDictValue(string key, object value, string errorDesc) : base(value, errorDesc)
        {
            this._key = key;
        }

        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var ib = other as LogEntryInvalidDictValue;
                if (ib != null)
                {
                    return this._key == ib._key;
                }
            }

            return false;
        }

        public string Key
        {
            get
            {
                return this._key;
            }
        }

        public override string Message
        {
            get
            {
                // Passes the key, the formatted value and the error description as arguments 0, 1
                // and 2 of the localized template.
                return string.Format(Localization.Strings.Parser_InvalidDictValue, this._key, Util.PdfUtil.FormatValue(this.Value), this.ErrorDesc);
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class LogEntryInvalidArrayValue : LogEntryInvalidValueCommon
    {
        [System.Xml.Serialization.XmlAttributeAttribute("Index")]
        private int _index;

        internal LogEntryInvalidArrayValue()
        {
        }

        public LogEntryInvalidArrayValue(int index, object value, string errorDesc) : base(value, errorDesc)
        {
            this._index = index;
        }

        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var ic = other as LogEntryInvalidArrayValue;
                if (ic != null)
                {
                    return this._index == ic._index;
                }
            }

            return false;
        }

        public int Index
        {
            get
            {
                return this._index;
            }
        }

        public override string Message
        {
            get
            {
                // Same pattern as the dictionary case, with the array index as argument 0.
                return string.Format(Localization.Strings.Parser_InvalidArrayValue, this._index, Util.PdfUtil.FormatValue(this.Value), this.ErrorDesc);
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class LogEntryInvalidValueType : LogEntryInvalidValueBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute("ExpectedType")]
        private string _expectedType;

        internal LogEntryInvalidValueType()
        {
        }

        public LogEntryInvalidValueType(object value, string expectedType) : base(value)
        {
            this._expectedType = expectedType;
        }

        public LogEntryInvalidValueType(object value, Type expectedType) : base(value)
        {
            // Stores FullName, so entries built from a Type and from a string compare equal when
            // the names agree; typeof(int) gives "System.Int32".
            this._expectedType = expectedType.FullName;
        }

        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var vt = other as LogEntryInvalidValueType;
                if (vt != null)
                {
                    // Compares expected type names as strings, not Type objects.
                    return this._expectedType == vt._expectedType;
                }
            }

            return false;
        }

        public string ExpectedType
        {
            get
            {
                return this._expectedType;
            }
        }

        public override string Message
        {
            get
            {
                return string.Format(Localization.Strings.Parser_InvalidValue, Util.PdfUtil.FormatValue(this.Value), this.ExpectedType);
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class LogEntryInvalidDictValueType : LogEntryInvalidValueType
    {
        [System.Xml.Serialization.XmlAttributeAttribute("Key")]
        private string _key;

        internal LogEntryInvalidDictValueType()
        {
        }

        public LogEntryInvalidDictValueType(string key, object value, string expectedType) : base(value, expectedType)
        {
            _key = key;
        }

        /// <summary>
        /// Converts to FullName before calling the string constructor of the base, which matches
        /// the Type-based overload there.
        /// </summary>
        public LogEntryInvalidDictValueType(string key, object value, Type expectedType) : base(value, expectedType.FullName)
        {
            this._key = key;
        }

        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var vt = other as LogEntryInvalidDictValueType;
                if (vt != null)
                {
                    // The key is compared only after the base has matched the value and the
                    // expected type name.
                    return this._key == vt._key;
                }
            }

            return false;
        }

        public string Key
        {
            get
            {
                return this._key;
            }
        }

        public override string Message
        {
            get
            {
                return string.Format(Localization.Strings.Parser_InvalidDictValueType, this._key, Util.PdfUtil.FormatValue(this.Value), this.ExpectedType);
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class LogEntryInvalidArrayValueType : LogEntryInvalidValueType
    {
        [System.Xml.Serialization.XmlAttributeAttribute("Index")]
        private int _index;

        internal LogEntryInvalidArrayValueType()
        {
        }

        public LogEntryInvalidArrayValueType(int index, object value, string expectedType) : base(value, expectedType)
        {
            _index = index;
        }

        public LogEntryInvalidArrayValueType(int index, object value, Type expectedType) : base(value, expectedType.FullName)
        {
            this._index = index;
        }

        public override bool IsSame(LogEntryBase other)
        {
            if (base.IsSame(other))
            {
                var vt = other as LogEntryInvalidArrayValueType;
                if (vt != null)
                {
                    // The index is compared only after the base has matched the value and the
                    // expected type name.
                    return this._index == vt._index;
                }
            }

            return false;
        }

        public int Index
        {
            get
            {
                return this._index;
            }
        }

        public override string Message
        {
            get
            {
                return string.Format(Localization.Strings.Parser_InvalidArrayValueType, this._index, Util.PdfUtil.FormatValue(this.Value), this.ExpectedType);
            }
        }
    }
}
