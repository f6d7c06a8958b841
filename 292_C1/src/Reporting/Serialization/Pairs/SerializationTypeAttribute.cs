/*
 * Declares a field-or-property attribute, hidden from editor browsing, that keeps one
 * C1TypeSerializationEnum value. The value is set by the constructor and returned unchanged by
 * SerializationType. ToString delegates to the enum's own formatting, so the attribute prints as
 * that value.
 */
using System;
using System.ComponentModel;

namespace Reporting.Serialization.Pairs
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    sealed class SerializationTypeAttribute : Attribute
    {
        private C1.FenleVelClient.Serialization.C1TypeSerializationEnum serializationType;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SerializationTypeAttribute(C1.FenleVelClient.Serialization.C1TypeSerializationEnum options) :
            base()
        {
            serializationType = options;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ToString()
        {
            return serializationType.ToString();
        }

        public C1.FenleVelClient.Serialization.C1TypeSerializationEnum SerializationType()
        {
            return serializationType;
        }
    }
}
