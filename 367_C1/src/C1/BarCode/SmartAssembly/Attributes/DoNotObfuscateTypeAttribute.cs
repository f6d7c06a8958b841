/*
 * Declares an empty attribute type that serves purely as a marker.
 */
using System;

namespace C1.BarCode.SmartAssembly.Attributes
{
    class DoNotObfuscateTypeAttribute: Attribute
    {
    }
}
