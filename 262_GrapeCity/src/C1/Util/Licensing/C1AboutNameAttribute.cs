using System;

namespace C1.Util.Licensing
{   
    /// <summary>
    /// Marks a product element with the name shown in its About box. This cannot be inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    internal sealed class C1AboutNameAttribute : Attribute
    {
        private string _aboutName;

        /// <summary>Creates a new instance of C1AboutNameAttribute.</summary>
        /// <param name="aboutName">The "About" name of the product</param>
        public C1AboutNameAttribute(string aboutName)
        {
            _aboutName = aboutName;
        }

        /// <summary>Gets the "About" name of the product</summary>
        public string AboutName
        {
            get { return _aboutName; }
        }
    }
}
