/*
 * Holds a number paired with a StyleUnitType and converts it to and from CSS-style length text
 * such as "12px" or "50%". Parse goes through TryParse, which tries an integer CSS length, then a
 * bare number, then a fractional length. ToString writes the value back with a dot separator so
 * that the text parses again. Setting Value or Unit calls the handlers added through
 * AddValueChanged, with this instance as sender.
 */
using System;
using System.ComponentModel;
using System.Globalization;
namespace C1.Win.NormeRel.Internal
{
    internal class ParsedValue
    {
        #region Private Members
        #region Private Members : Private Field
        /// <summary>
        /// Set only by the one-argument constructor. Assigning Unit clears it; assigning Value
        /// leaves it as it is.
        /// </summary>
        private bool mbIsAuto = false;
        private StyleUnitType meUnitType;
        private double mnValue = 0;
        private EventHandler mUpdated = null;
        #endregion
        #endregion
        #region ctor
        public ParsedValue()
        { ; }

        /// <summary>
        /// Gives px and marks the unit as defaulted, so UnitIsDefault reports true; the
        /// two-argument constructor leaves it false even for px.
        /// </summary>
        public ParsedValue(double value)
        {
            mnValue = value;
            meUnitType = StyleUnitType.px;
            mbIsAuto = true;
        }
        public ParsedValue(double value, StyleUnitType type)
        {
            meUnitType = type;
            mnValue = value;
        }
        #endregion
        #region Property
        #region Property : Value
        [DefaultValue(0)]
        public double Value
        {
            get { return mnValue; }
            // Handlers run on every assignment, including one that stores the same number.
            set
            {
                mnValue = value;
                this.OnValueUpdated();
            }
        }
        #endregion
        #region Property : Unit
        public StyleUnitType Unit
        {
            get { return meUnitType; }
            set
            {
                meUnitType = value;
                mbIsAuto = false;
                this.OnValueUpdated();
            }
        }
        #endregion
        #region Property : UnitIsDefault
        public bool UnitIsDefault
        {
            get { return mbIsAuto; }
        }
        #endregion
        #endregion
        #region Public Method
        #region Public Method : Parse
        /// <summary>
        /// A bare number such as "12" becomes 12px.
        /// </summary>
        public static ParsedValue Parse(string snVal)
        {
            return Parse(snVal, StyleUnitType.px);
        }
        #endregion
        #region Public Method : Parse
        public static ParsedValue Parse(string snVal, StyleUnitType defaultType)
        {
            ParsedValue _size;
            if (TryParse(snVal, out _size, defaultType))
                return _size;
            // Reached both for the 0% result of an unparsed string and for the null result of an
            // unknown unit; the exception carries no message.
            throw new ArgumentException();
        }
        #endregion
        #region Public Method : TryParse
        /// <summary>
        /// Tries the CSS length form first. If that fails, it tries a bare number in the invariant
        /// culture and gives it defaultType; for example, "12" with px gives 12px; then a
        /// fractional length such as "1.5px". A unit that is not a StyleUnitType name throws
        /// inside and yields null and false. If no form parses, size is 0% (not null) and the
        /// method returns false.
        /// </summary>
        public static bool TryParse(string snValue, out ParsedValue size, StyleUnitType defaultType)
        {
            try
            {
                double Value = 0;
                // These starting values are what give the 0% result when no form parses.
                StyleUnitType UnitType = StyleUnitType.Percentage;
                int _nValue;
                string _sUnit;
                // The helper hands back an int, so lengths with a fraction fail here and are
                // picked up by TryParseFractionalLength below.
                bool _bSuccess = CssStyleHelper.TryParseLength(snValue, out _nValue, out _sUnit);
                if (_bSuccess)
                {
                    Value = Convert.ToDouble(_nValue);
                    // "%" is mapped by hand because it is not an enum name. Other units match
                    // case-insensitively, so "PX" gives px. An unknown name throws
                    // ArgumentException, which is caught below.
                    UnitType = ((_sUnit == "%") ? StyleUnitType.Percentage
                        : (StyleUnitType)Enum.Parse(typeof(StyleUnitType), _sUnit, true));
                }
                else
                {
                    double val;
                    // Invariant culture, matching the dot that ToString writes.
                    if (double.TryParse(snValue, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                    {
                        Value = val;
                        UnitType = defaultType;
                        _bSuccess = true;
                    }
                    else if (TryParseFractionalLength(snValue, out val, out _sUnit))
                    {
                        Value = val;
                        UnitType = ((_sUnit == "%") ? StyleUnitType.Percentage
                            : (StyleUnitType)Enum.Parse(typeof(StyleUnitType), _sUnit, true));
                        _bSuccess = true;
                    }
                }
                // Built with the two-argument constructor, so UnitIsDefault is false even when
                // defaultType supplied the unit.
                size = new ParsedValue(Value, UnitType);
                return _bSuccess;
            }
            catch (ArgumentException) { }
            catch (InvalidCastException) { }

            size = null;
            return false;
        }

        /// <summary>
        /// Walks back from the end over letters and '%' to split the trimmed text. For "1.5px" the
        /// walk stops after "1.5", giving unit "px" and value 1.5. It returns false for all-letter
        /// text ("px"), for text with no trailing unit ("1.5"), or when the number part is not an
        /// invariant-culture float.
        /// </summary>
        private static bool TryParseFractionalLength(string snValue, out double value, out string unit)
        {
            value = 0;
            unit = null;
            string text = snValue.Trim();
            int i = text.Length;
            while (i > 0 && (char.IsLetter(text[i - 1]) || text[i - 1] == '%'))
                i--;
            if (i == 0 || i == text.Length)
                return false;
            unit = text.Substring(i);
            return double.TryParse(text.Substring(0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
        #endregion
        #region Public Method : ToDisplayString
        public string ToDisplayString()
        {
            return this.ToString();
        }
        #endregion
        #region Public Method : ToString
        public override string ToString()
        {
            // double.ToString uses the current culture, so where the separator is a comma, 1.5
            // becomes "1,5" and is then rewritten as "1.5".
            string value = mnValue.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
            // 12 with px gives "12px", the same text TryParse reads back.
            string unit = ((meUnitType == StyleUnitType.Percentage) ? "%"
                : meUnitType.ToString());
            return string.Format("{0}{1}", value, unit);
        }
        #endregion
        #region Public Method : AddValueChanged
        /// <summary>
        /// Compare-and-swap loop. The new list is stored only if mUpdated still holds the list read
        /// last; if another thread changed it in between, the loop retries with the newer list, so
        /// no concurrent addition is lost.
        /// </summary>
        public void AddValueChanged(EventHandler eventHandler)
        {
            EventHandler initialHandler;
            EventHandler currentHandler = mUpdated;
            do
            {
                initialHandler = currentHandler;
                EventHandler newHandler = (EventHandler)Delegate.Combine(initialHandler, eventHandler);
                currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(
                    ref mUpdated, newHandler, initialHandler);
            }
            while (currentHandler != initialHandler);
        }
        #endregion
        #region Public Method : RemoveValueChanged
        /// <summary>
        /// Uses the same retry loop as AddValueChanged. Delegate.Remove leaves the list unchanged
        /// when the handler is absent, and removes only its last occurrence when it was added more
        /// than once.
        /// </summary>
        public void RemoveValueChanged(EventHandler eventHandler)
        {
            EventHandler initialHandler;
            EventHandler currentHandler = mUpdated;
            do
            {
                initialHandler = currentHandler;
                EventHandler newHandler = (EventHandler)Delegate.Remove(initialHandler, eventHandler);
                currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(
                    ref mUpdated, newHandler, initialHandler);
            }
            while (currentHandler != initialHandler);
        }
        #endregion
        #endregion
        #region Private Method
        private void OnValueUpdated()
        {
            if (mUpdated != null)
                mUpdated(this, EventArgs.Empty);
        }
        #endregion
    }
}
