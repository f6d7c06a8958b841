using System;

// ReSharper disable once CheckNamespace
namespace C1.Web.Mvc
{
    /// <summary>
    /// Specified the property that should be ignored for template parameter. 
    /// The template will disable auto scaffolding for this property
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class IgnoreTemplateParameter : Attribute
    {
        ///<summary>
        /// Initializes a new instance of the <see cref="IgnoreTemplateParameter"/> class.
        ///</summary>
        public IgnoreTemplateParameter()
        {
        }

    }
}
