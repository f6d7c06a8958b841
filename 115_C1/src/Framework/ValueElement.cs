/*
 * Holds any object as an element's value. A change to it updates size and layout when AutoSize is
 * set, and calls Dirty() otherwise. The value is also reported as the accessible value.
 */
namespace C1.Framework
{
	internal class ValueElement : FlexElement
	{
		protected object _value;
		#region Constructors
		public ValueElement(Style style, object value)
		{
			Style = style;
			Value = value;
		}
		public ValueElement(object value) : this(null, value) { }

		public ValueElement() : this(null, null) { }
		#endregion Constructors
		#region Properties

		public object Value
		{
			get { return _value; }
			set
			{
				// This is a reference comparison, so assigning the same instance again changes
				// nothing.
				if (_value != value)
				{
					_value = value;
					if (AutoSize)
					{
						UpdateSizeAndLayout();
					}
					else
					{
						Dirty();
					}
				}
			}
		}
		#endregion Properties
		public override object AccessibleValue()
		{
			return Value;
		}
	}
}
