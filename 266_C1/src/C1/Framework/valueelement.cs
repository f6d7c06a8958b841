using System;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Generic value element. Based on <see cref="ContentElement"/>.
    /// This <see cref="GetValue"/> method returns the value of the element.
    /// </summary>
	[Serializable]
    public class ValueElement : ContentElement
    {
        #region Constructors

        /// <summary>
        /// Constructor with style and value.
        /// </summary>
        public ValueElement(Style style, object value)
        {
            Style = style;
            Value = value;
        }

        /// <summary>
        /// Constructor with value.
        /// </summary>
        public ValueElement(object value) : this(null, value)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ValueElement() : this(null, null)
        {
        }
        
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets value of the element.
        /// </summary>
        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Comparison is by reference, so a boxed value equal to the current one still
                // counts as a change and triggers a redraw.
                if (_value != value)
                {
                    _value = value;
                    // Unlike TextElement, a fixed-size element is repainted even when it is not
                    // visible.
                    if (AutoSize)
                        SetDirty();
                    else
                        Invalidate();
                }
            }
        }

        #endregion
        /// <summary>
        /// Value of the element wraps the <see cref="Value"/> property.
        /// </summary>
        /// <returns>
        /// Value of the element (<see cref="Value"/>).
        /// </returns>
        public override object GetValue()
        {
            return Value;
        }
        
        /// <summary>
        /// Marked not CLS-compliant because a protected member whose name starts with an underscore
        /// breaks the CLS naming rules.
        /// </summary>
        [CLSCompliant(false)]
        protected object _value;
    }
}
