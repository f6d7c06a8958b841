using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Carries one name string. Inherited = false, so a subclass does not pick it up from its base.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    internal sealed class C1AboutNameAttribute : System.Attribute
    {
        private string _aboutName;
        public C1AboutNameAttribute(string aboutName)
        {
            _aboutName = aboutName;
        }

        public string AboutName { get { return _aboutName; } }
    }
}
