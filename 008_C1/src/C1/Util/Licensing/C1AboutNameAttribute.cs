/*
 * An attribute that stores one name string given to its constructor and exposes it through
 * AboutName. It can be placed on any target and is not inherited.
 */
namespace C1.Util.Licensing
{
    using System;

    [AttributeUsage(AttributeTargets.All, Inherited=false)]
    internal class C1AboutNameAttribute : System.Attribute
    {
       private string _aboutName = null;
       public C1AboutNameAttribute(string aboutName)
       {
          _aboutName = aboutName;
       }
       public string AboutName
       {
          get {return _aboutName;}
       }
    }
}
