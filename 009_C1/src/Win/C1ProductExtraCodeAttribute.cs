using System;

namespace C1.Win
{
    /// <summary>
    /// the 'extra' code names for a given component assembly (note that there are
    /// multiple possible 'extra' code names per assembly
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    internal class C1ProductExtraCodeAttribute : Attribute
    {
        /// <summary>
        /// Both values are stored as given. Unlike the support URLs, a null code or guid stays
        /// null.
        /// </summary>
        public C1ProductExtraCodeAttribute(string code, string guid)
        {
            _Code = code;
            _GUID = guid;
        }

        internal string Code
        {
            get { return _Code; }
        }

        internal string GUID
        {
            get { return _GUID; }
        }

        private string _Code;
        private string _GUID;
    }
}
