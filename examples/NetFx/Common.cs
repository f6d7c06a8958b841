using System;
using System.ComponentModel;
using C1.Common;

namespace Examples
{
    /// <summary>
    /// 024_C1Common: a parent and a child property provider share an inheritance bag;
    /// overriding and re-inheriting properties changes the states the bag reports.
    /// </summary>
    public static class Common
    {
        class Provider : IPropertyInheritanceProvider
        {
            public Provider(string[] names, Provider parent, int index)
            {
                PropertyNames = names;
                InheritanceBag = new PropertyInheritanceBag(this, parent, index);
            }
            public string[] PropertyNames { get; }
            public PropertyInheritanceBag InheritanceBag { get; }
            public bool Initializing => false;
            public IComponent Owner => null;
            public string DialogCaption => "Inheritance";
            public string DialogCheckBoxCaption => "Inherit";
            public string DialogLabelCaption => "Properties";
        }

        public static void Run(string[] args)
        {
            var style = new Provider(new[] { "Font", "Border" }, null, 0);
            var border = new Provider(new[] { "Color", "Width" }, style, 1);
            style.InheritanceBag.Reinherit();
            Console.WriteLine("all inherited: " + style.InheritanceBag.GetState());
            border.InheritanceBag.Disinherit(border.InheritanceBag.GetPropIndex("Width"));
            Console.WriteLine("Border.Width overridden: Border is " + style.InheritanceBag.GetState("Border") + ", style is " + style.InheritanceBag.GetState());
            style.InheritanceBag.Reinherit();
            Console.WriteLine("re-inherited: " + style.InheritanceBag.GetState());
        }
    }
}
