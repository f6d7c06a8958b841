/*
 * Holds three strings on a class or assembly, possibly applied several times; marking it obsolete
 * as an error makes any use fail compilation.
 */
namespace C1.Util.Licensing
{
    using System;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    [Obsolete("This is no longer used, just remove it.", true)]
    internal class C1ProductSupportAttribute : Attribute
    {
        internal readonly string first;
        internal readonly string second;
        internal readonly string third;

        public C1ProductSupportAttribute(string firstValue, string secondValue, string thirdValue)
        {
            // Null and empty inputs both become string.Empty, so none of the three fields is ever
            // null.
            this.first = string.IsNullOrEmpty(firstValue) ? string.Empty : firstValue;
            this.second = string.IsNullOrEmpty(secondValue) ? string.Empty : secondValue;
            this.third = string.IsNullOrEmpty(thirdValue) ? string.Empty : thirdValue;
        }
    }
}
