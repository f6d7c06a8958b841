using System;

namespace C1.Util.Licensing
{
    // this can defined naming info for an object different from the object's name, for example a product
    // may have a naming scheme where the names are something like "IN001F32523" and readable info is found in a separate field.
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple=false)]
    internal class C1AboutNameAttribute : System.Attribute
    {
        /// <summary>
        /// This holds the readable name to show in place of the object's own name.
        /// </summary>
        public C1AboutNameAttribute(string aboutName)
        {
            _aboutName = aboutName;
        }

        public string AboutName
        {
            get { return _aboutName; }
        }
        string _aboutName;
    }
}
