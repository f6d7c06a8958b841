/*
 * Abstract class attribute whose subclasses supply the runtime license key that validation reads
 * from a detector type.
 */
using System;

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    internal abstract class BaseLicenseProviderAttribute : Attribute
    {
        protected BaseLicenseProviderAttribute()
        {
        }

        public abstract string RunTimeKey { get; }
    }
}
