// Written from its caller (443's PdfFilter marks its PdfSecurityOptions with it): names the property whose value shows
// or hides the marked property in a property grid, and the values (here the filter's class name) that show it. No part
// holds it.
using System;

namespace C1.Win.BeldaTor
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    internal sealed class DynamicPropertyFilterAttribute : Attribute
    {
        public DynamicPropertyFilterAttribute(string propertyName, string showOn)
        {
            PropertyName = propertyName;
            ShowOn = showOn;
        }

        /// <summary>The property whose value is tested ("this": the object itself, by its class name).</summary>
        public string PropertyName { get; }

        /// <summary>The values, separated by commas, for which the marked property is shown.</summary>
        public string ShowOn { get; }
    }
}
