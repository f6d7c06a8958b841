using System;
using System.Windows.Automation.Text;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Implements a text range provider.
    /// </summary>
    /// <remarks>
    /// This class is instantiated by a text editor to get a text range provider.
    /// </remarks>
    public class UiaTextRangeProvider : ITextRangeProvider
    {
        private string _text;
        private IUiaEdit _edit;
        private TextBox _textBox;
        private int _start;
        private int _end;
        private Rect _boundingRect;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.Accessibility.Items.UiaTextRangeProvider"/> class.
        /// </summary>
        /// <param name="text">Text in the range.</param>
        /// <param name="start">Index to the first character in the range of displayed text.</param>
        /// <param name="end">Index to the character following the last character in the range of displayed text.</param>
        /// <param name="uiaEdit">Owner of the <see cref="C1.Win.Accessibility.Items.UiaTextRangeProvider"/> class.</param>
        /// <param name="editorBoundingRectangle">A rectangle that contains the displayed text.</param>
        public UiaTextRangeProvider(string text, int start, int end, IUiaEdit uiaEdit, Rect editorBoundingRectangle) : this(text, start, end, editorBoundingRectangle, uiaEdit)
        {
        }   

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.Accessibility.Items.UiaTextRangeProvider"/> class.
        /// </summary>
        /// <param name="text">Text in the range.</param>
        /// <param name="start">Index to the first character in the range of displayed text.</param>
        /// <param name="end">Index to the character following the last character in the range of displayed text.</param>
        /// <param name="textBox">Owner of the <see cref="C1.Win.Accessibility.Items.UiaTextRangeProvider"/> class.</param>
        /// <param name="editorBoundingRectangle">A rectangle that contains the displayed text.</param>
        public UiaTextRangeProvider(string text, int start, int end, TextBox textBox, Rect editorBoundingRectangle) : this(text, start, end, editorBoundingRectangle, textBox)
        {
        }

        /// <summary>
        /// Shared by both public constructors. The owner is stored as either an IUiaEdit or a
        /// TextBox according to its runtime type, and if it is neither, both fields stay null.
        /// </summary>
        private UiaTextRangeProvider(string text, int start, int end, Rect boundingRect, object obj)
        {
            _text = text;
            _start = start;
            _end = end;
            _boundingRect = boundingRect;

            TextBox tx = obj as TextBox;
            
            if (tx != null)
            {
                _textBox = tx;
            }

            IUiaEdit e = obj as IUiaEdit;
            
            if (e != null)
            {
                _edit = e;
            }
        }

        #region Methods

        /// <summary>
        /// When both owners are set, the IUiaEdit takes precedence over the TextBox. All the Prcn
        /// members below follow this same rule.
        /// </summary>
        private object PrcnTxtObj
        {
            get
            {
                // When this range was built with neither owner, the else branch returns null. The
                // members that dereference the TextBox then throw a NullReferenceException.
                if (_edit != null)
                {
                    return _edit;
                }
                else
                {
                    return _textBox;
                }
            }
        }

        private Font PrcnFont
        {
            get
            {
                if (_edit != null)
                {
                    return _edit.Font;
                }
                else
                {
                    return _textBox.Font;
                }
            }
        }

        private System.Windows.Forms.HorizontalAlignment PrcnTextAlign
        {
            get
            {
                if (_edit != null)
                {
                    return _edit.TextAlign;
                }
                else
                {
                    return _textBox.TextAlign;
                }
            }
        }

        private bool PrcnReadOnly
        {
            get
            {
                if (_edit != null)
                {
                    return _edit.IsReadOnly;
                }
                else
                {
                    return _textBox.ReadOnly;
                }
            }
        }

        private System.Drawing.Rectangle PrcnDisplayRectangle
        {
            get
            {
                if (_edit != null)
                {
                    return _edit.DisplayRectangle;
                }
                else
                {
                    return _textBox.DisplayRectangle;
                }
            }
        }

        private System.Drawing.Point PrcnGetPositionFromCharIndex(int charIndex)
        {
            if (_edit != null)
            {
                return _edit.GetPositionFromCharIndex(charIndex);
            }
            else
            {
                return _textBox.GetPositionFromCharIndex(charIndex);
            }
        }

        private int PrcnGetCharIndexFromPosition(System.Drawing.Point location)
        {
            if (_edit != null)
            {
                return _edit.GetCharIndexFromPosition(location);
            }
            else
            {
                return _textBox.GetCharIndexFromPosition(location);
            }
        }

        #endregion

        #region ITextRangeProvider Members

        /// <summary>
        /// Adds the text range to the collection of selected text ranges.
        /// </summary>
        /// <remarks>
        /// This method is not implemented.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// utrp.AddToSelection();
        /// </code>
        /// </example>
        public void AddToSelection()
        {
        }

        /// <summary>
        /// Returns a text range that is identical to the original text range, and inherits all properties of the original text range.
        /// </summary>
        /// <returns>A new <see cref="System.Windows.Automation.Provider.ITextRangeProvider" /> instance identical to the original <see cref="System.Windows.Automation.Provider.ITextRangeProvider" />.</returns>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// utrp.Clone();
        /// </code>
        /// </example>
        public ITextRangeProvider Clone()
        {
            // The clone passes the same owner object, so it shares that control but keeps its own
            // copies of the endpoints. Moving the clone therefore leaves the original unchanged.
            return new UiaTextRangeProvider(_text, _start, _end, _boundingRect, PrcnTxtObj);
        }

        /// <summary>
        /// Determines whether this or the specified text range are identical to one another.
        /// </summary>
        /// <param name="range">The text range provider to compare.</param>
        /// <returns>true of the provided range is identical; otherwise false.</returns>
        /// <remarks>
        /// If range is null or it's not an UiaTextRangeProvider type, returns false.
        /// Otherwise returns true if the ranges have the same text content and the same starting and ending endpoint values.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// UiaTextRangeProvider utrp2 = uiaEditTextRange.Clone();
        /// bool compare = utrp.Compare(utrp2);
        /// //compare is true
        /// </code>
        /// </example>
        public bool Compare(ITextRangeProvider range)
        {
            if (range == null || !(range is UiaTextRangeProvider))
            {
                return false;
            }
            UiaTextRangeProvider targetRange = (UiaTextRangeProvider)range;
            // This compares text values with ordinal string equality. Two ranges over equal
            // strings with equal endpoints compare as identical even when their owners are
            // different controls.
            return targetRange._text == _text && targetRange._start == _start && targetRange._end == _end;
        }

        /// <summary>
        /// Returns an integer representing the endpoint relationship between two ranges.
        /// </summary>
        /// <param name="endpoint">The endpoint of this text range to compare with the endpoint of the range passed in the targetRange parameter.</param>
        /// <param name="targetRange">The range to compare to this range.</param>
        /// <param name="targetEndpoint">The endpoint of the targetRange parameter to compare with the endpoint of this text range.</param>
        /// <returns>0	If both endpoints are equal; -1	If the endpoint of the source range occurs earlier than the endpoint of the target range; 1	If the endpoint of the source range occurs later than the endpoint of the target range.</returns>
        /// <remarks>
        /// This method compares a starting or ending endpoint of a range with a starting or ending endpoint of a second text range. The value returned by this method indicates the relative position of the endpoints in the text flow. 
        /// </remarks>
        public int CompareEndpoints(TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange, TextPatternRangeEndpoint targetEndpoint)
        {
            // A null target or a foreign provider is reported as equal (0), because no relative
            // position can be computed for it.
            if (targetRange == null || !(targetRange is UiaTextRangeProvider))
            {
                return 0;
            }
            UiaTextRangeProvider targetRangeC1 = (UiaTextRangeProvider)targetRange;
            int endpoint1 = endpoint == TextPatternRangeEndpoint.Start ? _start : _end;
            int endpoint2 = targetEndpoint == TextPatternRangeEndpoint.Start ? targetRangeC1._start : targetRangeC1._end;
            // Returns the raw CompareTo result. For int this is -1, 0 or 1, as the interface
            // expects.
            return endpoint1.CompareTo(endpoint2);
        }

        /// <summary>
        /// Normalizes the text range by the specified text unit. The range is expanded if it is smaller than the specified unit, or shortened if it is longer than the specified unit.
        /// </summary>
        /// <param name="unit">The text unit required. The range is expanded to one or more units, using the largest achievable unit.</param>
        /// <remarks>
        /// This method actually doesn't do anything.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// utrp.ExpandToEnclosingUnit(TextUnit.TextUnit_Paragraph);
        /// </code>
        /// </example> 
        public void ExpandToEnclosingUnit(TextUnit unit)
        {
        }

        /// <summary>
        /// Returns a copy of the text range if the range has the specified attribute value.
        /// </summary>
        /// <param name="attributeId">Identifier of the attribute being queried. To get a list of valid candidates, set the value to UIAutomationType.UIA_AttributeIdsPropertyId.</param>
        /// <param name="val">Attribute-specific value to search for. Must match the type of the attribute.</param>
        /// <param name="backwards">true to search backward; false to search forward.</param>
        /// <returns>UiaTextRangeProvider instance if the specified attribute and value match the range; otherwise, null.</returns>
        public ITextRangeProvider FindAttribute(int attributeId, object val, bool backwards)
        {
            // Enum attribute values are widened to int, because UI Automation clients send enum
            // attribute values as integers. Without this, HorizontalTextAlignment would never
            // match.
            object realValue = GetAttributeValue(attributeId);

            if (realValue is Enum)
            {
                realValue = (int)realValue;
            }

            // The search covers this whole range as one unit with a single set of attributes. The
            // result is either a copy of this range or null, and the direction flag has no effect.
            if (val.Equals(realValue))
            {
                return new UiaTextRangeProvider(_text, _start, _end, _boundingRect, PrcnTxtObj);
            }

            return null;
        }

        /// <summary>
        /// Returns a new text range subset of the text range based on the specified text unit.
        /// </summary>
        /// <param name="search">The text to search for.</param>
        /// <param name="backward">true to search backward; false to search forward.</param>
        /// <param name="ignoreCase">True if the search should ignore case; otherwise, false.</param>
        /// <returns>A text range.If the text was not found, returns null.</returns>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// UiaTextRangeProvider utrp2 = utrp.FindText("".Undo"", true, false);
        /// </code>
        /// </example>
        public ITextRangeProvider FindText(string search, bool backward, bool ignoreCase)
        {
            int index;

            if (!ignoreCase)
            {
                // Forward search begins at the end of this range, so the range that is currently
                // found is skipped on the next call. In this branch ignoreCase is always false, so
                // the comparison is Ordinal.
                index = _text.IndexOf(search, _end, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);

                if (index >= 0)
                {
                    return new UiaTextRangeProvider(_text, index, index + search.Length, _boundingRect, PrcnTxtObj);
                }

                // Wrap-around: if nothing is found after _end, the search starts again from index
                // 0. It can then return the same occurrence again, or one that lies before the
                // range.
                index = _text.IndexOf(search, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);

                if (index >= 0)
                {
                    return new UiaTextRangeProvider(_text, index, index + search.Length, _boundingRect, PrcnTxtObj);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // Backward search starts by finding the first occurrence in the whole text, with
                // ordinal case-insensitive comparison.
                index = _text.IndexOf(search, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);

                if (index == -1)
                {
                    return null;
                }
                else if (index > _start)
                {
                    // If the first match already lies past _start, the last match in the text is
                    // returned. This wraps around the end of the text.
                    index = _text.LastIndexOf(search, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
                    return new UiaTextRangeProvider(_text, index, index + search.Length, _boundingRect, PrcnTxtObj);
                }
                else
                {
                    // This steps forward through the matches and keeps the last one that starts at
                    // or before _start. For example, with "ab ab ab" and _start 4, the matches at
                    // 0 and 3 are visited and 3 is kept.
                    while (index < _start)
                    {
                        int newIndex = _text.IndexOf(search, index + 1, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);

                        if (newIndex > _start || newIndex == -1)
                        {
                            break;
                        }

                        index = newIndex;
                    }

                    return new UiaTextRangeProvider(_text, index, index + search.Length, _boundingRect, PrcnTxtObj);
                }
            }
        }

        /// <summary>
        /// Retrieves the value of the specified text attribute across the entire text range.
        /// </summary>
        /// <param name="attributeId">An attribute identifier.</param>
        /// <returns>Object that represents the attribute value.</returns>
        public object GetAttributeValue(int attributeId)
        {
            // An unknown id yields null, and none of the branches match it, so NotSupported is
            // returned.
            AutomationTextAttribute attribute = AutomationTextAttribute.LookupById(attributeId);

            object retValue;

            // The control has no capitalization styling, so CapStyle is reported as None.
            if (attribute == TextPattern.CapStyleAttribute)
            {
                retValue = CapStyle.None;
            }
            else if (attribute == TextPattern.FontNameAttribute)
            {
                retValue = PrcnFont.Name;
            }
            else if (attribute == TextPattern.FontSizeAttribute)
            {
                // UI Automation expects the font size as a double. Font.Size is a float expressed
                // in the font's own unit, which is points by default.
                retValue = (double)PrcnFont.Size;
            }
            else if (attribute == TextPattern.FontWeightAttribute)
            {
                // The WinForms Font only knows bold or not bold, so the weight is mapped to
                // OpenType 700 or 400.
                retValue = PrcnFont.Bold ? FontWeights.Bold.ToOpenTypeWeight() : FontWeights.Normal.ToOpenTypeWeight();
            }
            else if (attribute == TextPattern.HorizontalTextAlignmentAttribute)
            {
                // The value returned here is the WinForms HorizontalAlignment enum, not the UI
                // Automation HorizontalTextAlignment enum. Callers receive it as a boxed enum.
                retValue = PrcnTextAlign;
            }
            else if (attribute == TextPattern.IsItalicAttribute)
            {
                retValue = PrcnFont.Italic;
            }
            else if (attribute == TextPattern.IsReadOnlyAttribute)
            {
                retValue = PrcnReadOnly;
            }
            else if (attribute == TextPattern.StrikethroughStyleAttribute)
            {
                // A Font flag can only express a single line, so Single or None are the only
                // values reported.
                retValue =  PrcnFont.Strikeout ? TextDecorationLineStyle.Single : TextDecorationLineStyle.None;
            }
            else if (attribute == TextPattern.UnderlineStyleAttribute)
            {
                retValue = PrcnFont.Underline ? TextDecorationLineStyle.Single : TextDecorationLineStyle.None;
            }
            else
            {
                retValue = AutomationElement.NotSupported;
            }

            return retValue;
        }

        /// <summary>
        /// Returns an array of enclosing bounding rectangles for each full or partial line in the text range.
        /// </summary>
        public double[] GetBoundingRectangles()
        {
            // An empty range returns no rectangles rather than a zero-width rectangle.
            if (_start == _end)
            {
                return new double[] { };
            }

            // The first and last characters shown are probed at y=5, which is the first line only.
            // The width of one "." is kept clear at the right edge so that the probe lands on a
            // character inside the view.
            int firstChar = PrcnGetCharIndexFromPosition(new System.Drawing.Point(0, 5));
            int lastChar = PrcnGetCharIndexFromPosition(new System.Drawing.Point(PrcnDisplayRectangle.Width - (int)MeasureString("."), 5)) + 1;

            // Both endpoints are clamped into the visible span [firstChar, lastChar]. Parts of the
            // range that are scrolled out of view are cut off.
            int startChar = _start < firstChar ? firstChar : _start > lastChar ? lastChar : _start;
            int endChar = _end > lastChar ? lastChar : _end < firstChar ? firstChar : _end;

            System.Drawing.Point startPosition = PrcnGetPositionFromCharIndex(startChar);
            // The position of the last character in the range, endChar-1, is used, and endChar 0
            // is floored at index 0. The 10 px added to the width covers that last glyph. For
            // example, a start at x=4 and an end at x=40 give a width of 46.
            System.Drawing.Point endPosition = PrcnGetPositionFromCharIndex(endChar > 0 ? (endChar - 1) : 0);

            // Always returns a single rectangle that is one font height tall, placed on the
            // start's line. Multi-line ranges are not split into one rectangle per line.
            return ToDoubleArray(new Rect[] { new Rect(_boundingRect.Left + startPosition.X, _boundingRect.Top + startPosition.Y, endPosition.X - startPosition.X + 10, PrcnFont.Height) });
        }

        private float MeasureString(string str)
        {
            // A 1x1 bitmap only provides a Graphics to measure with. Neither object is disposed
            // here.
            Graphics graphics = Graphics.FromImage(new Bitmap(1, 1));
            return graphics.MeasureString(str, PrcnFont).Width;
        }

        /// <summary>
        /// This flattens each Rect into four consecutive values, X, Y, Width and Height, which is
        /// the layout that UI Automation expects. A null array gives an empty result.
        /// </summary>
        internal static double[] ToDoubleArray(Rect[] rectArray)
        {
            if (rectArray == null)
            {
                return new double[0];
            }

            double[] returnValue = new double[rectArray.Length * 4];
            int index = 0;

            for (int i = 0; i < rectArray.Length; i++)
            {
                returnValue[index++] = rectArray[i].X;
                returnValue[index++] = rectArray[i].Y;
                returnValue[index++] = rectArray[i].Width;
                returnValue[index++] = rectArray[i].Height;
            }

            return returnValue;
        }

        /// <summary>
        /// Returns a collection of text ranges that represent embedded objects, such as child controls, in a text range.
        /// </summary>
        /// <returns>An array of child objects.</returns>
        /// <remarks>
        /// This method actually doesn't do anything.
        /// </remarks>
        public IRawElementProviderSimple[] GetChildren()
        {
            return null;
        }

        /// <summary>
        /// Returns the element in the UI Automation tree that most immediately encloses the range.
        /// </summary>
        /// <returns>Returns the element.</returns>
        /// <remarks>
        /// This method actually doesn't do anything.
        /// </remarks>
        public IRawElementProviderSimple GetEnclosingElement()
        {
            return null;
        }

        /// <summary>
        /// Returns the plain text of the range.
        /// </summary>
        /// <param name="maxLength">An optional maximum length of the text to return; use -1 to disable this limit.</param>
        /// <returns>Plain text based on the parameter.</returns>
        public string GetText(int maxLength)
        {
            int realMaxLength = maxLength;

            if (realMaxLength < 0)
            {
                // A negative maxLength (-1) means no limit. _end is always at least _end-_start,
                // so the Min below yields the whole range.
                realMaxLength = _end;
            }

            // Substring throws when _start lies outside the text, or when _end exceeds the text
            // length.
            return _text.Substring(_start, realMaxLength >= 0 ? Math.Min((_end - _start), realMaxLength) : _end - _start);
        }

        /// <summary>
        /// Moves the text range forward or backward by the requested number of text units.
        /// </summary>
        /// <param name="unit">The requested unit of text.</param>
        /// <param name="count">The number of units to move. A positive number moves the start of the text range forward, whereas a negative number moves backward.</param>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// int actualMovement = utrp.Move(TextUnit.Word, 3);
        /// </code>
        /// </example>
        /// <returns>The number of text units actually moved; can be positive or negative.</returns>
        public int Move(TextUnit unit, int count)
        {
            int returnValueTotal = 0;

            // A positive count moves forward and a negative one backward; a zero count returns 0
            // and leaves the range unchanged.
            while (count > 0)
            {
                // End is moved before Start so that Start never passes End during a step.
                int returnValue = MoveEndpointByUnit(TextPatternRangeEndpoint.End, unit, 1);

                if (returnValue == 0)
                {
                    break;
                }

                int returnValue2 = MoveEndpointByUnit(TextPatternRangeEndpoint.Start, unit, 1);

                if (returnValue2 == 0)
                {
                    // If Start cannot follow, End's step is undone, so a partial move is never
                    // counted.
                    MoveEndpointByUnit(TextPatternRangeEndpoint.End, unit, -1);
                    break;
                }

                returnValueTotal++;

                count--;
            }

            while (count < 0)
            {
                // Going back, Start is moved before End so that End never passes Start; if End
                // cannot follow, Start's step is undone.
                int returnValue = MoveEndpointByUnit(TextPatternRangeEndpoint.Start, unit, -1);

                if (returnValue == 0)
                {
                    break;
                }

                int returnValue2 = MoveEndpointByUnit(TextPatternRangeEndpoint.End, unit, -1);

                if (returnValue2 == 0)
                {
                    MoveEndpointByUnit(TextPatternRangeEndpoint.Start, unit, 1);
                    break;
                }

                returnValueTotal--;

                count++;
            }
            
            return returnValueTotal;
        }

        /// <summary>
        /// Moves the text range so it starts or ends at a specified text range endpoint.
        /// </summary>
        /// <param name="endpoint">The endpoint of the text range to be moved.</param>
        /// <param name="targetRange">The target text range for the move.</param>
        /// <param name="targetEndpoint">The endpoint of the text range specified by the targetRange parameter to serve as the move destination.</param>
        /// <remarks>
        /// Moves the range so its ending or starting endpoint is at the specified text range endpoint. Use ITextRangeProvider.MoveEndpointByUnit if modifying the range is not safe.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// UiaTextRangeProvider utrp2 = uiaEditTextRange.Clone();
        /// utrp.MoveEndpointByRange(TextPatternRangeEndpoint.Start, utrp2, TextPatternRangeEndpoint.End);
        /// </code>
        /// </example>
        public void MoveEndpointByRange(TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange, TextPatternRangeEndpoint targetEndpoint)
        {
            if (targetRange == null || !(targetRange is UiaTextRangeProvider))
            {
                return;
            }

            UiaTextRangeProvider targetRangeC1 = (UiaTextRangeProvider)targetRange;
            int targetEndpoint2 = targetEndpoint == TextPatternRangeEndpoint.Start ? targetRangeC1._start : targetRangeC1._end;
            
            if (endpoint == TextPatternRangeEndpoint.End)
            {
                // End is only moved to targets within the text, up to the document end, and is
                // kept at or after Start.
                if (_text.Length >= targetEndpoint2)
                {
                    _end = Math.Max(targetEndpoint2, _start);
                }
            }
            else
            {
                // Start is never placed past End. A target beyond End collapses the range at End.
                if (targetEndpoint2 <= _end)
                {
                    _start = targetEndpoint2;
                }
                else
                {
                    if (targetEndpoint2 > _end)
                    {
                        _start = _end;
                    }
                }
            }
        }

        /// <summary>
        /// Moves a text range endpoint the specified number of times in the direction toward the document start or end.
        /// </summary>
        /// <param name="endpoint">The endpoint of the text range to be moved.</param>
        /// <param name="unit">The text unit by which to move the endpoint.</param>
        /// <param name="count">The number of times to move the endpoint. Can be positive (move forward) or negative (move backward).</param>
        /// <remarks>
        /// Use the ITextRangeProvider.MoveEndpointByRange method to move a text range endpoint to a specified endpoint in a target text range.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// utrp.MoveEndpointByUnit(TextPatternRangeEndpoint.Start, TextUnit.Page, 2);
        /// </code>
        /// </example>
        /// <returns>The number of endpoint positions that the method actually moved. May be positive or negative, depending on the value of the count parameter.</returns>
        public int MoveEndpointByUnit(TextPatternRangeEndpoint endpoint, TextUnit unit, int count)
        {
            int returnValue;

            switch (unit)
            {
                case (TextUnit.Character):
                    {
                        if (count > 0)
                        {
                            // A count of 0 goes to the backward branch, which moves nothing and
                            // returns 0.
                            returnValue = MoveEndpointForwardCharacter(endpoint, count);
                        }
                        else
                        {
                            returnValue = MoveEndpointBackwardCharacter(endpoint, count);
                        }

                        break;
                    }
                case (TextUnit.Format):
                    {
                        // Format units are not supported. This reports that no movement took
                        // place.
                        returnValue = 0;
                        break;
                    }
                case (TextUnit.Word):
                    {
                        returnValue = MoveEndpointByUnitWord(endpoint, count);

                        break;
                    }
                // Every other unit, such as Line, Paragraph, Page or Document, is treated as the
                // whole document, and the move goes all the way in one step. The return value is
                // -1, 0 or 1 no matter how large count is.
                default:
                    {
                        if (count > 0)
                        {
                            returnValue = MoveEndpointForwardAll(endpoint);
                        }
                        else
                        {
                            returnValue = MoveEndpointBackwardAll(endpoint);
                        }

                        break;
                    }
            }

            return returnValue;
        }

        private int MoveEndpointForwardCharacter(TextPatternRangeEndpoint endpoint, int count)
        {
            if (endpoint == TextPatternRangeEndpoint.End)
            {
                // End is clamped to the text length. The return value is the distance actually
                // moved, for example _end 8, length 10, count 5 gives 2.
                if ((_end + count) <= _text.Length)
                {
                    _end = _end + count;
                    return count;
                }
                else
                {
                    int returnValue = _text.Length - _end;
                    _end = _text.Length;
                    return returnValue;
                }
            }
            else
            {
                // Start is clamped to End, so the range can collapse but never invert.
                if ((_start + count) <= _end)
                {
                    _start = _start + count;
                    return count;
                }
                else
                {
                    int returnValue = _end - _start;
                    _start = _end;
                    return returnValue;
                }
            }
        }

        private int MoveEndpointBackwardCharacter(TextPatternRangeEndpoint endpoint, int count)
        {
            if (endpoint == TextPatternRangeEndpoint.End)
            {
                // Here count is zero or negative. End is clamped at Start.
                if ((_end + count) >= _start)
                {
                    _end = _end + count;
                    return count;
                }
                else
                {
                    // When End is clamped, this returns the positive distance _end-_start rather
                    // than a negative count. The sign differs from the unclamped path.
                    int returnValue = _end - _start;
                    _end = _start;
                    return returnValue;
                }
            }
            else
            {
                if ((_start + count) >= 0)
                {
                    _start = _start + count;
                    return count;
                }
                else
                {
                    // When Start is clamped, this returns the positive value _start, not -_start.
                    // The sign differs from the unclamped path.
                    int returnValue = _start;
                    _start = 0;
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// This moves one word per iteration and stops early at a boundary. The return value is the
        /// signed number of words moved.
        /// </summary>
        private int MoveEndpointByUnitWord(TextPatternRangeEndpoint endpoint, int count)
        {
            int unitsMoved = 0;
            while (count > 0)
            {
                if (!MoveForwardWord(endpoint))
                {
                    return unitsMoved;
                }

                unitsMoved++;
                count--;
            }

            while (count < 0)
            {
                if (!MoveBackwardWord(endpoint))
                {
                    return unitsMoved;
                }

                unitsMoved--;
                count++;
            }

            return unitsMoved;
        }
        
        private bool MoveForwardWord(TextPatternRangeEndpoint endpoint)
        {
            // An endpoint that is already at its limit reports no movement. The limit for End is
            // the text end, and the limit for Start is End.
            if ((endpoint == TextPatternRangeEndpoint.End && _end == _text.Length) || (endpoint == TextPatternRangeEndpoint.Start && _start == _end))
            {
                return false;
            }
  
            bool found = false;
            if (endpoint == TextPatternRangeEndpoint.End)
            {
                // A word step means scanning past any non-space characters, then past whitespace,
                // and stopping on the next non-space character. For example, in "ab cd", End goes
                // from 0 to 3.
                while (_end < _text.Length)
                {
                    if (Char.IsWhiteSpace(_text[_end]))
                    {
                        found = true;
                    }
                    else
                    {
                        if (found)
                        {
                            return true;
                        }
                    }

                    _end++;
                }

                // Reaching the text end still counts as a successful one-word move.
                return true;
            }
            else
            {
                // Start's scan is bounded by End, so Start never passes End.
                while (_start < _end)
                {
                    if (Char.IsWhiteSpace(_text[_start]))
                    {
                        found = true;
                    }
                    else
                    {
                        if (found)
                        {
                            return true;
                        }
                    }

                    _start++;
                }

                return true;
            }
        }

        private bool MoveBackwardWord(TextPatternRangeEndpoint endpoint)
        {
            // Backward limits are Start for End and 0 for Start.
            if ((endpoint == TextPatternRangeEndpoint.End && _end == _start) || (endpoint == TextPatternRangeEndpoint.Start && _start == 0))
            {
                return false;
            }
  
            bool found = false;
            if (endpoint == TextPatternRangeEndpoint.Start)
            {
                while (_start > 0)
                {
                    // The scan reads the character just before Start, so it stays within the text
                    // even at the text length.
                    if (Char.IsWhiteSpace(_text[_start - 1]))
                    {
                        found = true;
                    }
                    else
                    {
                        if (found)
                        {
                            return true;
                        }
                    }

                    _start--;
                }

                return true;
            }
            else
            {
                // End's backward scan is bounded below by Start. It reads the character just
                // before End, so it stays within the text even at the text length.
                while (_start < _end)
                {
                    if (Char.IsWhiteSpace(_text[_end - 1]))
                    {
                        found = true;
                    }
                    else
                    {
                        if (found)
                        {
                            return true;
                        }
                    }

                    _end--;
                }

                return true;
            }
        }

        private int MoveEndpointForwardAll(TextPatternRangeEndpoint endpoint)
        {
            // Forward "all" means End jumps to the text end, while Start only jumps to End because
            // it may not pass it.
            if ((endpoint == TextPatternRangeEndpoint.End && _end == _text.Length) || (endpoint == TextPatternRangeEndpoint.Start && _start == _end))
            {
                return 0;
            }

            if (endpoint == TextPatternRangeEndpoint.End)
            {
                _end = _text.Length;
            }
            else
            {
                _start = _end;
            }

            return 1;
        }

        private int MoveEndpointBackwardAll(TextPatternRangeEndpoint endpoint)
        {
            if ((endpoint == TextPatternRangeEndpoint.End && _end == _start) || (endpoint == TextPatternRangeEndpoint.Start && _start == 0))
            {
                return 0;
            }

            // Backward "all" means Start jumps to 0, while End only collapses onto Start.
            if (endpoint == TextPatternRangeEndpoint.Start)
            {
                _start = 0;
            }
            else
            {
                _end = _start;
            }

            return -1;
        }

        /// <summary>
        /// Removes this text range from an existing collection of selected text ranges.
        /// </summary>
        /// <remarks>
        /// This method is not implemented.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// utrp.RemoveFromSelection();
        /// </code>
        /// </example>
        public void RemoveFromSelection()
        {
        }

        /// <summary>
        /// Causes the text control to scroll until the text range is visible in the viewport.
        /// </summary>
        /// <param name="alignToTop">True if the text control should be scrolled so that the text range is flush with the top of the viewport; false if the text controlshould be scrolled so that the text range is flush with the bottom of the viewport.</param>
        /// <remarks>
        /// This method is not implemented.
        /// </remarks>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// utrp.ScrollIntoView(true);
        /// </code>
        /// </example>
        public void ScrollIntoView(bool alignToTop)
        {
        }

        /// <summary>
        /// Adds the text range to an existing collection of selected text ranges.
        /// </summary>
        /// <example>
        /// The following code example demonstrates this method.
        /// <code>
        /// UiaTextRangeProvider utrp = uiaEditTextRange;
        /// utrp.Select();
        /// </code>
        /// </example>
        public void Select()
        {
        }

        #endregion
    }
}
