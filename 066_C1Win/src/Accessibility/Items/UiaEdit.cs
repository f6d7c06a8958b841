using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Localization;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items {
    /// <summary>
    /// Represents Accessibility information for the editable area of the C1TextBoxAccessibilityItem.
    /// </summary>
    public class UiaEdit : UiaItem, IValueProvider, ITextProvider {

        #region Fields (2) 

        /// <summary>
        /// Exactly one of these is set, depending on the constructor; most members test
        /// sourceTextBox first and fall back to sourceEditItem.
        /// </summary>
        private IUiaEdit sourceEditItem;
        private System.Windows.Forms.TextBox sourceTextBox;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaEdit" />class.
        /// </summary>
        /// <param name="sourceItem">Source item to implement IUia interface.</param>
        /// <param name="sourceEdit">Interface to implement Edit of AccessibilityObject</param>
        public UiaEdit(ISupportUia sourceItem, IUiaEdit sourceEdit, UiaItem uiaParent = null, string uiaName = null, System.Windows.Forms.Control rootControl = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache) {

            this.sourceEditItem = sourceEdit;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaEdit" />class.
        /// </summary>
        /// <param name="sourceItem">Source item to implement IUia interface.</param>
        /// <param name="textBox">Text box that provides the edited text.</param>
        public UiaEdit(ISupportUia sourceItem, System.Windows.Forms.TextBox textBox, UiaItem uiaParent = null, string uiaName = null, System.Windows.Forms.Control rootControl = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache) {

            this.sourceTextBox = textBox;
        }

        #endregion Constructors 

        #region Protected Properties (1) 

        /// <summary>
        /// Gets the UiaProvider Accessibility control identifier.
        /// </summary>
        protected override int UiaControlType {
            get { return ControlType.Edit.Id; }
        }

        #endregion Protected Properties 

        #region Public Methods (10) 

        /// <summary>
        /// Returns UiaProvider interface based on passed patternId parameter.
        /// </summary>
        /// <param name="patternId">Required interface type.</param>
        /// <returns>Returns requested interface or null if interface is not supported.</returns>
        public override object GetPatternProvider(int patternId) {
            // Value and Text are both always offered, whichever source backs the item.
            if (patternId == ValuePattern.Pattern.Id) {
                return this;
            }
            if (patternId == TextPattern.Pattern.Id) {
                return this;
            }
            return null;
        }

        #endregion Public Methods 

        #region Properties (31) 

        /// <summary>
        /// Gets the value for the text box UiaProvider.
        /// </summary>
        public virtual string Value {
            get {
                if (this.sourceTextBox == null) {
                    return this.sourceEditItem.Value;
                }
                return this.sourceTextBox.Text;
            }
        }

        public bool IsReadOnly {
            get {
                if (this.sourceTextBox == null) {
                    return this.sourceEditItem.IsReadOnly;
                }
                return this.sourceTextBox.ReadOnly;
            }
        }

        /// <summary>
        /// Sets the text value of the text box UiaProvider.
        /// </summary>
        /// <param name="value">Required text value of the text box.</param>
        public virtual void SetValue(string value) {
            // The old value is read before the write so the event can report both.
            var oldValue = this.sourceTextBox != null ? this.sourceTextBox.Text : this.sourceEditItem.Value;
            if (this.sourceTextBox != null) {
                this.sourceTextBox.Text = value;
            } else {
                this.sourceEditItem.SetValue(value);
            }
            // The new value is read back from the source after the write, so the event carries
            // what the source actually holds, which may differ from value.
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(ValuePattern.ValueProperty,
                oldValue,
                this.sourceTextBox != null ? this.sourceTextBox.Text : this.sourceEditItem.Value));
        }

        /// <summary>
        /// Gets a range provider with the entire text area of the text box editor.
        /// </summary>
        /// <value>Implements ITextProvider interface.</value>
        public ITextRangeProvider DocumentRange {
            get {
                if (this.sourceTextBox == null) {
                    // Covers the whole text: for a value of "abc" the range is 0 to 3.
                    return new UiaTextRangeProvider(this.sourceEditItem.Value, 0, this.sourceEditItem.Value.Length, this.sourceEditItem, BoundingRectangle);
                }
                return new UiaTextRangeProvider(this.sourceTextBox.Text, 0, this.sourceTextBox.Text.Length, this.sourceTextBox, BoundingRectangle);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the text-range provider supports 
        /// getting selected, unselected, or both types of text in the control.
        /// </summary>
        /// <value>Implements ITextProvider interface.</value>        
        public SupportedTextSelection SupportedTextSelection {
            // Single matches GetSelection, which always returns a one-element array.
            get { return SupportedTextSelection.Single; }
        }

        /// <summary>
        /// Gets currently selected text ranges for the text box.
        /// </summary>
        public ITextRangeProvider[] GetSelection() {
            // End is start plus length: SelectionStart 2 with SelectionLength 3 gives range 2 to
            // 5; an empty selection gives an empty range.
            return new[] {
                this.sourceTextBox != null
                    ? new UiaTextRangeProvider(this.sourceTextBox.Text, this.sourceTextBox.SelectionStart, this.sourceTextBox.SelectionStart + this.sourceTextBox.SelectionLength, this.sourceTextBox, BoundingRectangle)
                    : new UiaTextRangeProvider(this.sourceEditItem.Value, this.sourceEditItem.SelectionStart, this.sourceEditItem.SelectionStart + this.sourceEditItem.SelectionLength, this.sourceEditItem, BoundingRectangle)
            };
        }

        public ITextRangeProvider[] GetVisibleRanges() {
            // The width comes from the edit item when present, otherwise from the text box.
            var r = this.sourceEditItem != null ? this.sourceEditItem.DisplayRectangle : this.sourceTextBox.DisplayRectangle;
            // A zero-width edit area shows no text, so an empty range at 0 is returned.
            if (this.sourceEditItem != null && r.Width == 0) {
                return new[] {
                    this.sourceTextBox != null
                    ? new UiaTextRangeProvider(this.sourceTextBox.Text, 0, 0, this.sourceTextBox, BoundingRectangle)
                    : new UiaTextRangeProvider(this.sourceEditItem.Value, 0, 0, this.sourceEditItem, BoundingRectangle)
                };
            }
            // The visible span runs from the character at x 0 to the one at the right edge minus
            // one "." width, both at y 5, and +1 makes the end exclusive. Example: width 100 with
            // a 4-pixel dot probes x 96; Math.Max keeps the probe at 0 when the area is narrower
            // than the dot.
            return new[] {
                this.sourceTextBox != null
                    ? new UiaTextRangeProvider(this.sourceTextBox.Text, this.sourceTextBox.GetCharIndexFromPosition(new System.Drawing.Point(0, 5)), this.sourceTextBox.GetCharIndexFromPosition(new System.Drawing.Point(Math.Max(0, r.Width - (int)MeasureString("."))  , 5)) + 1, this.sourceTextBox, BoundingRectangle)
                    : new UiaTextRangeProvider(this.sourceEditItem.Value, this.sourceEditItem.GetCharIndexFromPosition(new System.Drawing.Point(0, 5)), this.sourceEditItem.GetCharIndexFromPosition(new System.Drawing.Point(Math.Max(0, r.Width - (int)MeasureString(".")), 5)) + 1 , this.sourceEditItem, BoundingRectangle)
            };
        }

        /// <summary>
        /// Width of s in the source's font, used to step back from the right edge; the Graphics
        /// object is disposed before returning.
        /// </summary>
        private float MeasureString(string s) {
            using(var g = sourceTextBox != null ? sourceTextBox.CreateGraphics() : sourceEditItem.CreateGraphics()) {
                var sz = g.MeasureString(s, sourceTextBox != null ? sourceTextBox.Font : sourceEditItem.Font);
                return sz.Width;
            }
        }

        /// <summary>
        /// Returns a text range subset from a child object (not supported).
        /// </summary>
        public ITextRangeProvider RangeFromChild(IRawElementProviderSimple childElement) {
            // Child elements have no text range; this always returns null.
            return null;
        }

        /// <summary>
        /// Returns the degenerate (empty) text range nearest to the specified screen coordinates.
        /// </summary>  
        public ITextRangeProvider RangeFromPoint(System.Windows.Point screenLocation) {
            // Screen coordinates are truncated to whole pixels and converted to client coordinates
            // before GetCharIndexFromPosition: by the text box, or for an edit item by taking off
            // the bounding rectangle's corner, which its text ranges add back.
            var point = new System.Drawing.Point((int)screenLocation.X, (int)screenLocation.Y);
            var index = this.sourceTextBox != null ? this.sourceTextBox.GetCharIndexFromPosition(this.sourceTextBox.PointToClient(point)) : this.sourceEditItem.GetCharIndexFromPosition(new System.Drawing.Point(point.X - (int)BoundingRectangle.Left, point.Y - (int)BoundingRectangle.Top));

            if (this.sourceTextBox == null) {
                // The returned range spans one character, from index to index + 1.
                return new UiaTextRangeProvider(this.sourceEditItem.Value, index, index + 1, this.sourceEditItem, BoundingRectangle);
            }
            return new UiaTextRangeProvider(this.sourceTextBox.Text, index, index + 1, this.sourceTextBox, BoundingRectangle);
        }

        #endregion Properties 
    }
}
