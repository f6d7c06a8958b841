/*
 * Converts CSS-style length strings such as "12pt" or "50%" to and from a number paired with an
 * ImageKind unit, checking that the number stays within the short range. A second part exposes a
 * Windows Forms control to accessibility clients through Control.ControlAccessibleObject. Its
 * name, value, role, state and screen bounds come from the owner control. Child accessible objects
 * come from an optional IAccessibleElementsHolder, which GetChild, GetChildCount and HitTest all
 * query on every call. DropDownAccessibleObject takes that holder from its XView's Element and
 * reports a pane that is always expanded.
 */
using System;
using System.ComponentModel;
using System.Globalization;

/// <summary>
/// Stores a number and an ImageKind unit. A Relative value is truncated to a whole number wherever
/// it enters, and every numeric constructor rejects values outside short.MinValue..short.MaxValue.
/// </summary>
internal struct CssLength {
    internal const int MaxValue = short.MaxValue;
    internal const int MinValue = short.MinValue;
    /// <summary>
    /// Left at its default, with value 0 and default(ImageKind): the same state the string
    /// constructor gives for null or empty input, which IsPixels reports as true.
    /// </summary>
    public static readonly CssLength Empty;
    private readonly ImageKind _type;
    private readonly double _value;

    /// <summary>
    /// Range-checked against the short limits; e.g. 40000 throws ArgumentOutOfRangeException.
    /// </summary>
    public CssLength(int relative) {
        if (relative < MinValue || relative > MaxValue) {
            throw new ArgumentOutOfRangeException("value");
        }
        _value = relative;
        _type = ImageKind.Relative;
    }

    /// <summary>
    /// The range check runs before the int cast drops the fraction, so 12.9 is stored as 12 and
    /// -3.7 as -3.
    /// </summary>
    public CssLength(double relative) {
        if (relative < MinValue || relative > MaxValue) {
            throw new ArgumentOutOfRangeException("value");
        }
        _value = (int)relative;
        _type = ImageKind.Relative;
    }

    public CssLength(double value, ImageKind type) {
        if (value < MinValue || value > MaxValue) {
            throw new ArgumentOutOfRangeException("value");
        }
        // Only Relative lengths lose their fraction; a Point value of 10.5 keeps the .5.
        if (type == ImageKind.Relative) {
            _value = (int) value;
        } else {
            _value = value;
        }
        _type = type;
    }

    public CssLength(string value) : this(value, CultureInfo.CurrentCulture, ImageKind.Relative) {
    }

    public CssLength(string value, CultureInfo culture)
        : this(value, culture, ImageKind.Relative) {
    }

    /// <summary>
    /// Splits the trimmed string into a leading numeric run and a unit suffix. The suffix picks the
    /// unit, or defaultType applies when there is none. The numeric run is parsed with the given
    /// culture, falling back to the current culture.
    /// </summary>
    internal CssLength(string value, CultureInfo culture, ImageKind defaultType) {
        if (string.IsNullOrEmpty(value)) {
            _value = 0.0;
            _type = default(ImageKind);
            return;
        }

        // A null culture is treated as the current culture.
        if (culture == null) {
            culture = CultureInfo.CurrentCulture;
        }

        // Lower-casing with the invariant culture lets SetUnit compare against lower-case suffixes
        // only, so " 12PT " becomes "12pt".
        string str = value.Trim().ToLower(System.Globalization.CultureInfo.InvariantCulture);
        int length = str.Length;
        int lastDigit = -1;

        // Stops at the first character that is not a digit, sign, dot or comma, so lastDigit ends
        // as the index of the last character of the leading run; for "12.5pt" it is 3.
        for (int i = 0; i < length; i++) {
            char c = str[i];

            if ((c < '0' || c > '9') && c != '-' && c != '+' && c != '.' && c != ',')
                break;
            lastDigit = i;
        }

        // A string that does not begin with a numeric character, such as "pt" or "abc", has no
        // numeric part and is rejected.
        if (lastDigit == -1) {
            throw new FormatException("UnitParseNoDigits");
        }

        if (lastDigit < length - 1) {
            // Only the first piece of the suffix, up to whitespace or a colon, is used as the unit
            // name.
            string[] splits = str.Substring(lastDigit + 1).Split(new char[] { '\r', ' ', '\n', '\t', ':' });

            _type = SetUnit(splits[0]);
        } else {
            _type = defaultType;
        }

        string nr = str.Substring(0, lastDigit + 1);
        float nmr;

        // Tries the requested culture first. If that fails and it differs from the current
        // culture, the number is retried with the current culture, so "1,5" can still parse when
        // the requested culture expects a dot. Otherwise a FormatException is raised.
        if (!ConvertNumeric(nr, culture, out nmr)
            && (culture == System.Globalization.CultureInfo.CurrentCulture
                || !ConvertNumeric(nr, System.Globalization.CultureInfo.CurrentCulture, out nmr))) {
            throw new FormatException("UnitParseNumericPart");
        }
        _value = nmr;
        // Truncation happens before the range check, so "32767.9px" is accepted as 32767, while
        // "40000px" throws.
        if (_type == ImageKind.Relative)
            _value = (int)_value;
        if (_value < MinValue || _value > MaxValue) {
            throw new ArgumentOutOfRangeException("value");
        }
    }

    /// <summary>
    /// Returns false, leaving num at -1, whenever SingleConverter throws for any reason, so callers
    /// only need the boolean.
    /// </summary>
    private static bool ConvertNumeric(string str, CultureInfo culture, out float num) {
        num = -1;

        try {
            TypeConverter converter = new SingleConverter();

            num = (float) converter.ConvertFromString(null, culture, str);
            return true;
        } catch {
            return false;
        }
    }

    /// <summary>
    /// True only when the unit field still holds default(ImageKind), as for Empty or a null or
    /// empty parsed string.
    /// </summary>
    public bool IsPixels {
        get { return this._type == default(ImageKind); }
    }

    /// <summary>
    /// Reports Relative in place of the default unit, so a default instance reads as a relative
    /// length.
    /// </summary>
    public ImageKind Unit {
        get {
            if (!this.IsPixels) {
                return this._type;
            }
            return ImageKind.Relative;
        }
    }

    public double Value {
        get { return this._value; }
    }

    /// <summary>
    /// Combines the same two fields that Equals and == compare, so equal lengths hash alike.
    /// </summary>
    public override int GetHashCode() {
        return (this._type.GetHashCode() ^ this._value.GetHashCode());
    }

    public override bool Equals(object obj) {
        if ((obj == null) || !(obj is CssLength)) {
            return false;
        }
        CssLength value = (CssLength)obj;
        return ((value._type == this._type) && (value._value == this._value));
    }

    public static bool operator ==(CssLength left, CssLength right) {
        return ((left._type == right._type) && (left._value == right._value));
    }

    public static bool operator !=(CssLength left, CssLength right) {
        // The exact negation of ==: different units, or the same unit with different values.
        if ((left._type == right._type)) {
            return !(left._value == right._value);
        }
        return true;
    }

    /// <summary>
    /// Maps a unit back to the suffix SetUnit accepts, so Format output can be parsed again; an
    /// unlisted unit yields no suffix.
    /// </summary>
    private static string GetUnit(ImageKind type) {
        switch (type) {
            case ImageKind.Relative:
                return "px";

            case ImageKind.Point:
                return "pt";

            case ImageKind.Percent:
                return "%";

            case ImageKind.Pica:
                return "pc";

            case ImageKind.Inch:
                return "in";

            case ImageKind.MM:
                return "mm";

            case ImageKind.CM:
                return "cm";

            case ImageKind.EM:
                return "em";

            case ImageKind.EX:
                return "ex";
        }
        return string.Empty;
    }

    /// <summary>
    /// Expects an already lower-cased suffix. An empty suffix and "px" both give Relative.
    /// </summary>
    private static ImageKind SetUnit(string unit) {
        if (string.IsNullOrEmpty(unit))
            return ImageKind.Relative;

        if (unit.Equals("px")) {
            return ImageKind.Relative;
        }
        if (unit.Equals("pt")) {
            return ImageKind.Point;
        }
        if (unit.Equals("%")) {
            return ImageKind.Percent;
        }
        if (unit.Equals("pc")) {
            return ImageKind.Pica;
        }
        if (unit.Equals("in")) {
            return ImageKind.Inch;
        }
        if (unit.Equals("mm")) {
            return ImageKind.MM;
        }
        if (unit.Equals("cm")) {
            return ImageKind.CM;
        }
        if (unit.Equals("em")) {
            return ImageKind.EM;
        }
        // Any suffix not listed above, e.g. "vw" from "12vw", throws ArgumentOutOfRangeException.
        if (!unit.Equals("ex")) {
            throw new ArgumentOutOfRangeException("value");
        }
        return ImageKind.EX;
    }

    /// <summary>
    /// Parses with the current culture, and a missing suffix means Relative.
    /// </summary>
    public static CssLength Parse(string value) {
        return new CssLength(value, System.Globalization.CultureInfo.CurrentCulture);
    }

    public static CssLength ParseWithCulture(string value, CultureInfo culture) {
        return new CssLength(value, culture);
    }

    /// <summary>
    /// Goes through the range-checked constructor, so Percent(50) formats as "50%" and
    /// Percent(40000) throws.
    /// </summary>
    public static CssLength Percent(double value) {
        return new CssLength(value, ImageKind.Percent);
    }

    public static CssLength FromPixels(int relative) {
        return new CssLength(relative);
    }

    /// <summary>
    /// Range-checked like the other constructors; FromPoints(12) formats as "12pt".
    /// </summary>
    public static CssLength FromPoints(int point) {
        return new CssLength((double)point, ImageKind.Point);
    }

    public override string ToString() {
        return this.Format(System.Globalization.CultureInfo.CurrentCulture);
    }

    public string ToCultureString(CultureInfo culture) {
        return this.Format(culture);
    }

    /// <summary>
    /// Returns an empty string when IsPixels holds. Otherwise it formats Relative values as
    /// integers and all other units as float with the given provider, then appends the unit suffix;
    /// a Point value of 10.5 gives "10.5pt" under the invariant culture.
    /// </summary>
    public string Format(IFormatProvider provider) {
        if (IsPixels) {
            return string.Empty;
        }
        string str;
        if (_type == ImageKind.Relative)
            str = ((int)_value).ToString(provider);
        else
            str = ((float)_value).ToString(provider);

        return str + GetUnit(this._type);
    }

    /// <summary>
    /// Lets an int be used where a CssLength is expected; it becomes a range-checked Relative
    /// length.
    /// </summary>
    public static implicit operator CssLength(int n) {
        return FromPixels(n);
    }
}

namespace C1.Framework.Accessibility {
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Base accessible object that takes its answers from the owner control and lists its children
    /// through ElementsHolder, which subclasses override.
    /// </summary>
    public abstract class C1ControlAccessibleObject : Control.ControlAccessibleObject {
        public C1ControlAccessibleObject(Control ownerControl) : base(ownerControl) { }

        /// <summary>
        /// Owner.Bounds is in the parent's client coordinates, so the parent converts it to screen
        /// coordinates; a control with no parent reports an empty rectangle.
        /// </summary>
        public override Rectangle Bounds {
            get {
                Control control = Owner.Parent;
                if (control == null) {
                    return Rectangle.Empty;
                }
                return control.RectangleToScreen(Owner.Bounds);
            }
        }

        public override AccessibleRole Role {
            get {
                return Owner.AccessibleRole;
            }
        }

        protected virtual string DefaultName {
            get {
                return "C1 Control";
            }
        }
        /// <summary>
        /// Falls back from AccessibleName to the control's Name, then to DefaultName, skipping null
        /// and empty strings. Setting the name writes only AccessibleName.
        /// </summary>
        public override string Name {
            get {
                string name = Owner.AccessibleName;
                if (!String.IsNullOrEmpty(name)) {
                    return name;
                }
                name = Owner.Name;
                if (!String.IsNullOrEmpty(name)) {
                    return name;
                }
                return DefaultName;
            }
            set {
                Owner.AccessibleName = value;
            }
        }

        public override string Value {
            get {
                return Owner.Text;
            }
            set {
                Owner.Text = value;
            }
        }

        /// <summary>
        /// Focused is reported only together with Focusable, so a control that cannot take focus
        /// never reports focus. Invisible is added when the control is hidden.
        /// </summary>
        public override AccessibleStates State {
            get {
                AccessibleStates states = AccessibleStates.None;
                if (Owner.CanFocus) {
                    states |= AccessibleStates.Focusable;
                    if (Owner.Focused) {
                        states |= AccessibleStates.Focused;
                    }
                }
                if (!Owner.Visible) {
                    states |= AccessibleStates.Invisible;
                }
                return states;
            }
        }

        /// <summary>
        /// Null here means the object has no children: GetChildCount returns 0, GetChild returns
        /// null and HitTest only tests its own bounds.
        /// </summary>
        public virtual IAccessibleElementsHolder ElementsHolder {
            get { return null; }
        }

        /// <summary>
        /// An index outside 0..Count-1 returns null instead of throwing.
        /// </summary>
        public override AccessibleObject GetChild(int index) {
            var accessibleElements = ElementsHolder?.GetAccessibleElements();
            if (accessibleElements == null) {
                return null;
            }

            if (index < 0 || index >= accessibleElements.Count) {
                return null;
            }
            return accessibleElements[index].AccessibleObject;
        }

        /// <summary>
        /// x and y are screen coordinates, matching Bounds. Children are asked first, in list
        /// order, and the first non-null hit wins; otherwise this object is returned only if its
        /// own bounds contain the point.
        /// </summary>
        public override AccessibleObject HitTest(int x, int y) {
            var accessibleElements = ElementsHolder?.GetAccessibleElements();
            if (accessibleElements != null) {
                foreach (IAccessibleElement accessibleElement in accessibleElements) {
                    AccessibleObject accessibleObject = accessibleElement.AccessibleObject.HitTest(x, y);
                    if (accessibleObject != null) {
                        return accessibleObject;
                    }
                }
            }
            if (!Bounds.Contains(x, y)) {
                return null;
            }
            return this;
        }

        public override int GetChildCount() {
            var accessibleElements = ElementsHolder?.GetAccessibleElements();
            if (accessibleElements != null) {
                return accessibleElements.Count;
            }
            return 0;
        }
    }
    public class DropDownAccessibleObject : C1ControlAccessibleObject {
        private readonly IAccessibleElementsHolder _elementsHolder;

        /// <summary>
        /// Element is cast with 'as', so an element that does not implement
        /// IAccessibleElementsHolder leaves the holder null and the panel reports no children.
        /// </summary>
        public DropDownAccessibleObject(XView ownerControl) : base(ownerControl) {
            _elementsHolder = ownerControl.Element as IAccessibleElementsHolder;
        }

        protected override string DefaultName {
            get {
                return "Drop down panel";
            }
        }
        public override AccessibleRole Role {
            get {
                return AccessibleRole.Pane;
            }
        }

        /// <summary>
        /// Replaces the base state entirely, so focus and visibility are not reported for the
        /// drop-down.
        /// </summary>
        public override AccessibleStates State {
            get {
                return AccessibleStates.Expanded;
            }
        }

        public override IAccessibleElementsHolder ElementsHolder {
            get {
                return _elementsHolder;
            }
        }
    }
}
