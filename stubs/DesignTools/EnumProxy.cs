// Stand-in, part of the designer SDK's client (see Client.cs): an enum value of a type that lives on the design
// server, as the client's property grid hands it to an editor (its bits and its type's names). Called members only,
// written from the design client's enum editors (542's FlagEditor, 067's ImageAlignmentEditor).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.DotNet.DesignTools.Client.Proxies
{
    public sealed class EnumProxy
    {
        private readonly Type _type;

        public EnumProxy(Enum value)
        {
            _type = value.GetType();
            Value = EnumProxyTypeInfo.Bits(value);
        }

        /// <summary>The value's bits (a signed value keeps its two's complement).</summary>
        public ulong Value { get; }

        public EnumProxyTypeInfo GetTypeInfo() => new EnumProxyTypeInfo(_type);

        public override string ToString() => Enum.ToObject(_type, Value).ToString();
    }

    /// <summary>The names of an enum type of the server and the bits each stands for.</summary>
    public sealed class EnumProxyTypeInfo
    {
        public EnumProxyTypeInfo(Type enumType)
        {
            Names = Enum.GetNames(enumType);
            NamesToValues = Names.ToDictionary(n => n, n => Bits((Enum)Enum.Parse(enumType, n)));
        }

        public IReadOnlyList<string> Names { get; }

        public IReadOnlyDictionary<string, ulong> NamesToValues { get; }

        internal static ulong Bits(Enum value)
            => Type.GetTypeCode(Enum.GetUnderlyingType(value.GetType())) switch
            {
                TypeCode.Byte or TypeCode.UInt16 or TypeCode.UInt32 or TypeCode.UInt64 => Convert.ToUInt64(value),
                _ => unchecked((ulong)Convert.ToInt64(value)),
            };
    }
}
