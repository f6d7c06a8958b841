/*
 * Wraps the commit of edited items so that a C1OutPages collection gets all its changes inside one
 * BeginUpdate/EndUpdate pair.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.CalviNix.Design
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1OutPagesCollectionEditor : CollectionEditor
    {
        public C1OutPagesCollectionEditor(Type type) : base(type) { }

        protected override object SetItems(object editValue, object[] value)
        {
            if (editValue is C1OutPages)
            {
                ((C1OutPages)editValue).BeginUpdate();
                // The EndUpdate cast is applied to the object that base.SetItems returns, so that
                // object must still be a C1OutPages.
                editValue = base.SetItems(editValue, value);
                ((C1OutPages)editValue).EndUpdate();
            }
            // Edit values that are not C1OutPages come back as given, and base.SetItems is not
            // called for them.
            return editValue;
        }
    }
}
