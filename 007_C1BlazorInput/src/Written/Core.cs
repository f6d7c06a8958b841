// Written from the callers (no part holds C1.Blazor.Core for Blazor; the other platforms' cores are over their own
// UI kits): the input types of an HTML input and their attribute text, the colours, the CSS style of a component, the
// theme colours and the cancellable event arguments that the input components use.
namespace C1.Blazor.Core
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// The types of an HTML input element.
    /// </summary>
    public enum C1HtmlInputType
    {
        Button, Checkbox, Color, Date, DateTimeLocal, Email, File, Hidden, Image, Month, Number, Password, Radio, Range,
        Reset, Search, Submit, Tel, Text, Time, Url, Week
    }

    /// <summary>
    /// The text of the input types in the element's "type" attribute.
    /// </summary>
    public static class TextBoxTypeEx
    {
        public static string ToString(C1HtmlInputType type)
        {
            return type == C1HtmlInputType.DateTimeLocal ? "datetime-local" : type.ToString().ToLowerInvariant();
        }
    }

    /// <summary>
    /// A colour, written in CSS as rgba().
    /// </summary>
    public struct C1Color : IEquatable<C1Color>
    {
        public C1Color(byte r, byte g, byte b, byte a = 255)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static C1Color White => new C1Color(255, 255, 255);
        public static C1Color CadetBlue => new C1Color(95, 158, 160);

        public bool Equals(C1Color other) => R == other.R && G == other.G && B == other.B && A == other.A;
        public override bool Equals(object obj) => obj is C1Color c && Equals(c);
        public override int GetHashCode() => (R << 24) | (G << 16) | (B << 8) | A;

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", R, G, B, Math.Round(A / 255.0, 3));
        }
    }

    /// <summary>
    /// The theme's colours.
    /// </summary>
    public class ThemeEx
    {
        /// <summary>
        /// The accent colour (checked boxes, focus).
        /// </summary>
        public static C1Color AccentBackground => new C1Color(0, 120, 215);
    }

    /// <summary>
    /// The inline CSS style of an element: its declarations by property name, written as "name:value;...".
    /// </summary>
    public class C1Style
    {
        readonly Dictionary<string, string> _declarations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public C1Style()
        {
        }

        public C1Style(C1Style style)
        {
            if (style != null)
            {
                foreach (var d in style._declarations)
                    _declarations[d.Key] = d.Value;
            }
        }

        /// <summary>
        /// Reads a style attribute's text ("color:red; width:10px").
        /// </summary>
        public C1Style(string css)
        {
            foreach (var declaration in (css ?? string.Empty).Split(';'))
            {
                var colon = declaration.IndexOf(':');
                if (colon > 0)
                    _declarations[declaration.Substring(0, colon).Trim()] = declaration.Substring(colon + 1).Trim();
            }
        }

        public static implicit operator C1Style(string css) => new C1Style(css);

        public bool IsEmpty => _declarations.Count == 0;

        /// <summary>
        /// The value of a CSS property, or null; null removes it.
        /// </summary>
        public object this[string name]
        {
            get
            {
                string value;
                return _declarations.TryGetValue(name, out value) ? value : null;
            }
            set
            {
                if (value == null)
                    _declarations.Remove(name);
                else
                    _declarations[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public override string ToString()
        {
            return string.Join(";", _declarations.Select(d => d.Key + ":" + d.Value));
        }
    }

    /// <summary>
    /// Event arguments of a handler that may run asynchronously and be cancelled.
    /// </summary>
    public class AsyncEventArgs : EventArgs
    {
        public AsyncEventArgs(CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
        }

        public CancellationToken CancellationToken { get; private set; }

        public bool Cancel { get; set; }
    }
}
