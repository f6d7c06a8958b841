/*
 * Builds the UI Automation edit element exposing the Value and Text patterns, backed either by a
 * WinForms TextBox or by an IUiaEdit source. Each constructor sets just one of the two, and every
 * member checks which is present and reads text, selection and geometry from it. Text ranges are
 * built as UiaTextRangeProvider objects over the current text, using a start and an end index
 * where the end is exclusive. Setting the value raises a value-changed automation event.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Runtime.Versioning;

namespace C1.Win.Accessibility.Items
{
    public class UiaEdit : UiaItem, IValueProvider, ITextProvider
    {
        /// <summary>
        /// Set only by the first constructor; the TextBox field is set only by the second.
        /// </summary>
        private IUiaEdit _sourceEdit;
        private TextBox _textBox;

        protected override int UiaControlType => ControlType.Edit.Id;
        public UiaEdit(ISupportUia sourceItem, IUiaEdit sourceEdit, UiaItem uiaParent = null, string uiaName = null,
            Control rootControl = null, Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _sourceEdit = sourceEdit;
        }

        public UiaEdit(ISupportUia sourceItem, TextBox textBox, UiaItem uiaParent = null, string uiaName = null,
            Control rootControl = null, Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _textBox = textBox;
        }

        public override object GetPatternProvider(int patternId)
        {
            // Both patterns are always offered. This element implements them itself, and each call
            // goes to whichever backing object is set.
            if (patternId == ValuePatternIdentifiers.Pattern.Id)
                return this;
            if (patternId == TextPatternIdentifiers.Pattern.Id)
                return this;

            return null;
        }

        public virtual string Value => _textBox == null ? _sourceEdit.Value : _textBox.Text;

        public bool IsReadOnly => _textBox == null ? _sourceEdit.IsReadOnly : _textBox.ReadOnly;

        public virtual void SetValue(string value)
        {
            // The old value is read before writing, so the change event can report both values.
            // The new value is read back from the backing object rather than taken from the
            // argument, so the event carries what the control holds after the write.
            var oldValue = _textBox != null ? _textBox.Text : _sourceEdit.Value;
            if (_textBox != null)
                _textBox.Text = value;
            else
                _sourceEdit.SetValue(value);

            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(ValuePatternIdentifiers.ValueProperty, oldValue, _textBox != null ? _textBox.Text : _sourceEdit.Value));
        }

        /// <summary>
        /// Spans the whole current text. For example, text "abc" gives the range 0 to 3.
        /// </summary>
        public ITextRangeProvider DocumentRange => _textBox != null ?
            new UiaTextRangeProvider(_textBox.Text, 0, _textBox.Text.Length, _textBox, BoundingRectangle) :
            new UiaTextRangeProvider(_sourceEdit.Value, 0, _sourceEdit.Value.Length, _sourceEdit, BoundingRectangle);

        /// <summary>
        /// Only one selection range is reported: GetSelection returns a single range from
        /// SelectionStart to SelectionStart plus SelectionLength. For example, start 2 and length 3
        /// gives 2 to 5, and an empty selection gives an empty range at the caret.
        /// </summary>
        public SupportedTextSelection SupportedTextSelection => SupportedTextSelection.Single;

        public ITextRangeProvider[] GetSelection() => new ITextRangeProvider[] { _textBox != null ?
            new UiaTextRangeProvider(_textBox.Text, _textBox.SelectionStart, _textBox.SelectionStart + _textBox.SelectionLength, _textBox, BoundingRectangle) :
            new UiaTextRangeProvider(_sourceEdit.Value, _sourceEdit.SelectionStart, _sourceEdit.SelectionStart + _sourceEdit.SelectionLength, _sourceEdit, BoundingRectangle)};

        public ITextRangeProvider[] GetVisibleRanges()
        {
            // The visible span is found from the character at the left edge and the character near
            // the right edge of the display rectangle. Both are probed 5 pixels down from the top.
            var displayRectangle = _sourceEdit != null ? _sourceEdit.DisplayRectangle : _textBox.DisplayRectangle;
            // A source edit with zero width has no visible text, so an empty range at index 0 is
            // returned instead of probing positions.
            if (_sourceEdit != null && displayRectangle.Width == 0)
                return new ITextRangeProvider[] { _textBox != null ?
                    new UiaTextRangeProvider(_textBox.Text, 0, 0, _textBox, BoundingRectangle) :
                    new UiaTextRangeProvider(_sourceEdit.Value, 0, 0, _sourceEdit, BoundingRectangle) };

            // The right probe sits one "." width inside the right edge, and Math.Max keeps it from
            // going negative. One is added to make the end exclusive. For example, a width of 200
            // and a dot width of 3 probe x = 197, and the range ends one past that character.
            return new ITextRangeProvider[] { _textBox != null ?
                new UiaTextRangeProvider(_textBox.Text, _textBox.GetCharIndexFromPosition(new System.Drawing.Point(0, 5)), _textBox.GetCharIndexFromPosition(new System.Drawing.Point(Math.Max(0, displayRectangle.Width - (int) TextWidth(".")), 5)) + 1, _textBox, BoundingRectangle) :
                new UiaTextRangeProvider(_sourceEdit.Value, _sourceEdit.GetCharIndexFromPosition(new System.Drawing.Point(0, 5)), _sourceEdit.GetCharIndexFromPosition(new System.Drawing.Point(Math.Max(0, displayRectangle.Width - (int)TextWidth(".")), 5)) + 1, _sourceEdit, BoundingRectangle)};
        }

        /// <summary>
        /// Measures the text in the backing control's font with a Graphics created for that
        /// control. The Graphics is disposed when done. Used to pull the right-edge probe inside
        /// the control.
        /// </summary>
        private float TextWidth(string text)
        {
            using (var g = _textBox != null ? _textBox.CreateGraphics() : _sourceEdit.CreateGraphics())
            {
                var stringSize = g.MeasureString(text, _textBox != null ? _textBox.Font : _sourceEdit.Font);
                return stringSize.Width;
            }
        }
        /// <summary>
        /// Child elements are not mapped to text ranges; the method always returns null.
        /// </summary>
        public ITextRangeProvider RangeFromChild(IRawElementProviderSimple childElement) => null;

        public ITextRangeProvider RangeFromPoint(System.Windows.Point screenLocation) 
        {
            // Coordinates are cast to int, dropping the fraction, and made client coordinates: by
            // the text box, or for a source edit by taking off the bounding rectangle's corner,
            // which its text ranges add back. The result is a one-character range starting at the
            // character found.
            var point = new System.Drawing.Point((int)screenLocation.X, (int)screenLocation.Y);
            var location = _textBox != null ? _textBox.GetCharIndexFromPosition(_textBox.PointToClient(point)) : _sourceEdit.GetCharIndexFromPosition(new System.Drawing.Point(point.X - (int)BoundingRectangle.Left, point.Y - (int)BoundingRectangle.Top));
            return _textBox != null ? 
                new UiaTextRangeProvider(_textBox.Text, location, location+1, _textBox, BoundingRectangle) :
                new UiaTextRangeProvider(_sourceEdit.Value, location, location+1, _sourceEdit, BoundingRectangle);
        }

    }
}
