// Written from the scaffolder's model files, which mark their properties with these two attributes; no part holds them.
using System;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Names the tag (or tag attribute) under which a class or property is written in a tag helper.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class C1TagHelperNameAttribute : Attribute
    {
        public C1TagHelperNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Tells whether a property is written as an attribute of its tag helper.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class C1TagHelperIsAttributeAttribute : Attribute
    {
        public C1TagHelperIsAttributeAttribute(bool isAttribute)
        {
            IsAttribute = isAttribute;
        }

        public bool IsAttribute { get; private set; }
    }
}
