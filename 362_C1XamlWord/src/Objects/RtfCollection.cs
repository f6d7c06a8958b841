// The base of the model objects that have an RTF form only. (RtfCollection, the base of the object model's
// collections, is 302's src/Objects/RtfCollection.cs, linked.)
using System;
using System.Collections;
using System.Collections.Generic;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// The base of the model's objects that have an RTF form only (fonts, styles, lists, columns, summary
    /// information, headers and footers): their XML and plain-text forms are empty.
    /// </summary>
    public abstract class RtfModelObject : RtfObject
    {
        internal RtfModelObject()
        {
        }

        internal RtfModelObject(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Read(System.Xml.XmlReader reader)
        {
        }

        internal override void Write(System.Xml.XmlWriter writer)
        {
        }

        internal override void Read(System.IO.TextReader reader)
        {
        }

        internal override void Write(System.IO.TextWriter writer)
        {
        }
    }
}
