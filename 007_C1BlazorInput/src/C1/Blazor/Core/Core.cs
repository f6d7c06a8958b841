// Written from the callers (no part holds C1.Blazor.Core for Blazor; the other platforms' cores are over their own
// UI kits): the input types of an HTML input and their attribute text, the colours, the CSS style of a component, the
// theme colours and the cancellable event arguments that the input components use.
namespace C1.Blazor.Core
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The direction of a control's layout.
    /// </summary>
    public enum Orientation
    {
        Horizontal,
        Vertical
    }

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
    public sealed class C1Color : IEquatable<C1Color>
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

        /// <summary>
        /// Reads "#rgb", "#rrggbb" or "#rrggbbaa".
        /// </summary>
        public static implicit operator C1Color(string text)
        {
            var hex = (text ?? string.Empty).Trim().TrimStart('#');
            if (hex.Length == 3)
                hex = string.Concat(hex[0], hex[0], hex[1], hex[1], hex[2], hex[2]);
            if (hex.Length != 6 && hex.Length != 8)
                throw new FormatException(string.Format("'{0}' is not a colour.", text));
            Func<int, byte> at = i => byte.Parse(hex.Substring(i, 2), NumberStyles.HexNumber);
            return new C1Color(at(0), at(2), at(4), hex.Length == 8 ? at(6) : (byte)255);
        }

        public static C1Color White => new C1Color(255, 255, 255);
        public static C1Color CadetBlue => new C1Color(95, 158, 160);

        public bool Equals(C1Color other) => other is object && R == other.R && G == other.G && B == other.B && A == other.A;
        public override bool Equals(object obj) => Equals(obj as C1Color);
        public override int GetHashCode() => (R << 24) | (G << 16) | (B << 8) | A;

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", R, G, B, Math.Round(A / 255.0, 3));
        }
    }

    /// <summary>
    /// The theme's colours.
    /// </summary>
    public partial class ThemeEx : IDisposable
    {
        /// <summary>
        /// The theme of a control: the application's colours.
        /// </summary>
        public static ThemeEx ForContext(C1View view) => new ThemeEx();

        public void Dispose()
        {
        }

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

        /// <summary>
        /// Takes the declarations of the other style, over those of this one.
        /// </summary>
        public void Merge(C1Style other)
        {
            if (other != null)
            {
                foreach (var d in other._declarations)
                    _declarations[d.Key] = d.Value;
            }
        }

        public C1Style Clone() => new C1Style(this);

        T? Get<T>(string name, Func<string, T> parse) where T : struct
        {
            string value;
            return _declarations.TryGetValue(name, out value) ? parse(value) : (T?)null;
        }

        T GetRef<T>(string name, Func<string, T> parse) where T : class
        {
            string value;
            return _declarations.TryGetValue(name, out value) ? parse(value) : null;
        }

        void Set(string name, object value)
        {
            this[name] = value;
        }

        // enumeration values as CSS keywords: InlineFlex -> inline-flex
        static string Keyword(Enum value) => Regex.Replace(value.ToString(), "(?<=[a-z])([A-Z])", "-$1").ToLowerInvariant();

        static T ParseKeyword<T>(string text) where T : struct => (T)Enum.Parse(typeof(T), text.Replace("-", string.Empty), true);

        public C1StyleLength? Width { get => Get<C1StyleLength>("width", t => t); set => Set("width", value); }
        public C1StyleLength? Height { get => Get<C1StyleLength>("height", t => t); set => Set("height", value); }
        public C1StyleLength? FontSize { get => Get<C1StyleLength>("font-size", t => t); set => Set("font-size", value); }
        public C1Thickness? BorderWidth { get => Get<C1Thickness>("border-width", t => t); set => Set("border-width", value); }
        public C1CornerRadius? BorderRadius { get => Get<C1CornerRadius>("border-radius", t => t); set => Set("border-radius", value); }
        public C1Color BorderColor { get => GetRef<C1Color>("border-color", t => t); set => Set("border-color", value); }
        public C1Color BackgroundColor { get => GetRef<C1Color>("background-color", t => t); set => Set("background-color", value); }
        public C1Color Color { get => GetRef<C1Color>("color", t => t); set => Set("color", value); }
        public C1StyleLength? MinWidth { get => Get<C1StyleLength>("min-width", t => t); set => Set("min-width", value); }
        public C1StyleLength? MinHeight { get => Get<C1StyleLength>("min-height", t => t); set => Set("min-height", value); }
        public C1StyleLength? MaxWidth { get => Get<C1StyleLength>("max-width", t => t); set => Set("max-width", value); }
        public C1StyleLength? MaxHeight { get => Get<C1StyleLength>("max-height", t => t); set => Set("max-height", value); }
        public C1StyleLength? Top { get => Get<C1StyleLength>("top", t => t); set => Set("top", value); }
        public C1StyleLength? Left { get => Get<C1StyleLength>("left", t => t); set => Set("left", value); }
        public C1Thickness? Padding { get => Get<C1Thickness>("padding", t => t); set => Set("padding", value); }
        public int? ZIndex { get => Get("z-index", t => int.Parse(t, CultureInfo.InvariantCulture)); set => Set("z-index", value); }
        public C1StylePosition? Position { get => Get("position", ParseKeyword<C1StylePosition>); set => Set("position", value == null ? null : Keyword(value.Value)); }
        public C1StyleBorderStyle? BorderTopStyle { get => Get("border-top-style", ParseKeyword<C1StyleBorderStyle>); set => Set("border-top-style", value == null ? null : Keyword(value.Value)); }
        public C1StyleJustifyContent? JustifyContent { get => Get("justify-content", ParseKeyword<C1StyleJustifyContent>); set => Set("justify-content", value == null ? null : Keyword(value.Value)); }
        public C1StyleAlignItems? AlignItems { get => Get("align-items", ParseKeyword<C1StyleAlignItems>); set => Set("align-items", value == null ? null : Keyword(value.Value)); }
        public int? GridColumn { get => Get("grid-column", t => int.Parse(t, CultureInfo.InvariantCulture)); set => Set("grid-column", value); }
        public C1StyleDisplay? Display { get => Get("display", ParseKeyword<C1StyleDisplay>); set => Set("display", value == null ? null : Keyword(value.Value)); }
        public C1StyleVerticalAlign? VerticalAlign { get => Get("vertical-align", ParseKeyword<C1StyleVerticalAlign>); set => Set("vertical-align", value == null ? null : Keyword(value.Value)); }
        public C1StyleBorderStyle? BorderStyle { get => Get("border-style", ParseKeyword<C1StyleBorderStyle>); set => Set("border-style", value == null ? null : Keyword(value.Value)); }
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

        readonly List<TaskCompletionSource<bool>> _deferrals = new List<TaskCompletionSource<bool>>();

        /// <summary>
        /// Lets a handler finish its work later: the event's raiser waits until the action given back is called.
        /// </summary>
        public Action GetDeferral()
        {
            var deferral = new TaskCompletionSource<bool>();
            lock (_deferrals)
                _deferrals.Add(deferral);
            return () => deferral.TrySetResult(true);
        }

        /// <summary>
        /// Completes when every deferral taken has been completed.
        /// </summary>
        public Task WaitDeferralsAsync()
        {
            lock (_deferrals)
                return Task.WhenAll(_deferrals.Select(d => d.Task).ToArray());
        }

        public bool Cancel { get; set; }
    }
}

// C1Slider imports the components' messages; none of them is called by the files built here.
namespace C1.Blazor.Localization
{
    internal static class Resources
    {
    }
}
