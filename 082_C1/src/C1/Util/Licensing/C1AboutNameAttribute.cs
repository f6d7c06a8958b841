using System;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Specifies the caption of the About box for the component/control.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    sealed class C1AboutNameAttribute : Attribute
    {
        /// <summary>
        /// Caption for the About box, stored as given. Null or empty values are not checked here.
        /// </summary>
        private string _aboutName;
        /// <summary>
        /// Initializes a new instance of the <see cref="C1AboutNameAttribute"/> class.
        /// </summary>
        /// <param name="aboutName">String that specifies the caption of the About box for the component/control.</param>
        public C1AboutNameAttribute(string aboutName)
        {
            this._aboutName = aboutName;
        }
        /// <summary>
        /// Gets the specified caption of the About box for the component/control.
        /// </summary>
        public string AboutName { get { return _aboutName; } }
    }
}
