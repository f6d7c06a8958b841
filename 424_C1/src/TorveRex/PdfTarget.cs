/*
 * Names an annotation on a page area as a link target, always storing the name with a leading '#',
 * so "intro" becomes "#intro".
 */
using System;
using System.Drawing;

namespace C1.TorveRex
{
    internal class PdfTarget : PdfAnnotation
    {
        internal string _name;
        internal PdfTarget(string name, PdfPage page, RectangleF rc) : base(page, rc)
        {
            if (!name.StartsWith("#"))
                name = '#' + name;
            _name = name;
        }
    }
}
