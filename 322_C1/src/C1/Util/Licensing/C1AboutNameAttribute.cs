using System;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Associates an about name with an element.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    internal sealed class C1AboutNameAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is false, so an element has at most one about name. Inherited is false, so
        /// derived classes do not pick it up through inherited attribute lookup.
        /// </summary>
        string _aboutName;
        /// <summary>
        /// Instantiate C1AboutNameAttribute
        /// </summary>
        /// <param name="aboutName">The about name.</param>
        public C1AboutNameAttribute(string aboutName)
        {
            _aboutName = aboutName;
        }
        /// <summary>
        /// Gets the about name.
        /// </summary>
        public string AboutName
        {
            get
            {
                return _aboutName;
            }
        }
    }
}
