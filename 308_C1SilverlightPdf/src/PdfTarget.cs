/*
 * A named target area on a page; its name always starts with "#", so "intro" and "#intro" give the
 * same name.
 */
namespace C1.Silverlight.Pdf
{
    using System;
    using System.Windows;

    internal class PdfTarget : PdfAnnotation
    {
        internal string _name;

        internal PdfTarget(string name, PdfPage page, Rect rc) : base(page, rc)
        {
            if (!name.StartsWith("#"))
            {
                name = "#" + name;
            }
            this._name = name;
        }
    }
}
