/*
 * Declares an attribute that records one Type on a property or field, at most once per member; the
 * constructor stores it and CollectionElementType returns it unchanged.
 */
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Styles;
using System;
using System.Security;
using System.Xml.XPath;

namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Summary description for CollectionElementTypeAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    internal class CollectionElementTypeAttribute : System.Attribute
    {
        public CollectionElementTypeAttribute(Type type)
        {
            this._type = type;
        }
        public Type CollectionElementType
        {
            get { return _type; }
        }
        private Type _type;
    }
}
