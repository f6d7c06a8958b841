/*
 * Holds two fixed version strings in static read-only fields, Min and Current, for other code to
 * read and compare against.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

using System.Runtime.CompilerServices;
using System.Xml.Schema;

namespace C1.Win.C1Themes
{
    internal class ControlThemeVersion
    {
        public static readonly string Min = "1.0 2.0.20133.12";
        public static readonly string Current = "1.1 2.0.20141.20";
    }
}
