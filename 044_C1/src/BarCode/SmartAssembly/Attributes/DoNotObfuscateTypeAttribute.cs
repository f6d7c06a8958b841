/*
 * Declares an empty internal attribute that holds no data and has no behaviour of its own.
 */
using System;

namespace C1.BarCode.SmartAssembly.Attributes
{
    internal class DoNotObfuscateTypeAttribute : Attribute
    {
    }
}
