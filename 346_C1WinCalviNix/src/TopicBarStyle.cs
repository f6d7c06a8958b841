/*
 * These types hold the designer-editable colors and fonts for topic-bar pages and a small stack
 * helper. Each style object keeps its current values and the defaults captured in its constructor.
 * A value is serialized only when it differs from its default, and Reset restores the default
 * through the property setter. Once SetBar links a style to a C1TopicBar, each setter that changes
 * a value calls the bar's OnPageStyleChanged. TopicPageStyle owns three TopicPageCaptionStyle
 * objects, and its SetBar and UpdateStyle pass through to them. UpdateStyle merges another style
 * by copying only that style's non-default values. C1Stack is an ArrayList used as a last-in,
 * first-out stack.
 */
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;		
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;

	using System.Globalization;

	using C1.Util.Win.Serializers;
	using C1.Win.Localization;



	/// <summary>
	/// Allows conversion to TopicBarStyle and turns a TopicBarStyle into text through its ToString;
	/// other conversions go to ExpandableObjectConverter.
	/// </summary>
	public class TopicBarStyleConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, 
			Type destinationType)
		{
			if (destinationType == typeof(TopicBarStyle))
				return true;
			else
				return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(
			ITypeDescriptorContext context,
			CultureInfo culture,
			object value, Type destinationType)
		{
			if (destinationType == typeof(string) && 
				value is TopicBarStyle)
				return ((TopicBarStyle)value).ToString();

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TopicPageCaptionStyle
	{
		private Color _backgroundColor;
		private Color _foreColor;
		private Color _arrowColor;
		private Font _font;

		/// <summary>
		/// Defaults are fixed at construction; ShouldSerialize and Reset compare against them and
		/// restore them.
		/// </summary>
		private Color _defaultBackgroundColor;
		private Color _defaultForeColor;
		private Color _defaultArrowColor;
		private Font _defaultFont;

		/// <summary>
		/// Null until SetBar is called; while null, setters change values without notifying anyone.
		/// </summary>
		private C1TopicBar _bar;

		// ctor
		//
		public TopicPageCaptionStyle(Color foreColor, Font font, Color backgroundColor, Color arrowColor)
		{
			// Each value is stored twice, as the current value and as the default that later
			// changes are measured against.
			_foreColor = _defaultForeColor = foreColor;
			_arrowColor = _defaultArrowColor = arrowColor;
			_font = _defaultFont = font;
			_backgroundColor = _defaultBackgroundColor = backgroundColor;
		}

		[C1Description(typeof(CommandStrings), "TopicPageCaptionStyle.ForeColor", "Gets or sets the foreground color of the page caption.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				// Color's != compares names as well as ARGB values, so Color.Red and
				// Color.FromArgb(255, 0, 0) count as a change here.
				if (_foreColor != value)
				{
					_foreColor = value;

					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}
		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(_defaultForeColor);
		}
		internal void ResetForeColor()
		{
			ForeColor = _defaultForeColor;
		}

		[C1Description(typeof(CommandStrings), "TopicPageCaptionStyle.Font", "Gets or sets the font of the page caption.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				// Font does not overload !=, so this compares references: a different but equal
				// Font instance still notifies the bar.
				if (_font != value) 
				{
					_font = value;

					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}
		internal bool ShouldSerializeFont()
		{
			// Unlike the setter, Font.Equals compares font values, so an equal font from another
			// instance is not serialized.
			return !Font.Equals(_defaultFont);
		}
		internal void ReseеFont()
		{
			Font = _defaultFont;
		}

		[C1Description(typeof(CommandStrings), "TopicPageCaptionStyle.BackgroundColor", "Gets or sets the background color of the page caption.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;

					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}
		internal bool ShouldSerializeBackgroundColor()
		{
			return !BackgroundColor.Equals(_defaultBackgroundColor);
		}
		internal void ResetBackgroundColor()
		{
			BackgroundColor = _defaultBackgroundColor;
		}

		[C1Description(typeof(CommandStrings), "TopicPageCaptionStyle.ArrowColor", "Gets or sets the color of the arrow.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ArrowColor
		{
			get
			{
				return _arrowColor;
			}
			set
			{
				if (_arrowColor != value) 
				{
					_arrowColor = value;

					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}
		internal bool ShouldSerializeArrowColor()
		{
			return !ArrowColor.Equals(_defaultArrowColor);
		}
		internal void ResetArrowColor()
		{
			ArrowColor = _defaultArrowColor;
		}

		/// <summary>
		/// Compares the four values, not the bars or the defaults.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is TopicPageCaptionStyle)
			{
				TopicPageCaptionStyle s2 = (TopicPageCaptionStyle)obj;

				return (BackgroundColor.Equals(s2.BackgroundColor)) && 
					(ForeColor.Equals(s2.ForeColor)) && 
					(ArrowColor.Equals(s2.ArrowColor)) && 
					(Font.Equals(s2.Font));
			}
			else
				return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format(
				"BackgroundColor: {0}; ForeColor: {1}; ArrowColor: {2}; Font: {3}",
				BackgroundColor, ForeColor, ArrowColor, Font);
		}

		internal void SetBar(C1TopicBar bar)
		{
			_bar = bar;
		}

		// for internal use only
		//
		internal void UpdateStyle(TopicPageCaptionStyle style)
		{
			// Copies only values that differ from the source's own defaults; other properties keep
			// their current values. If the source's ForeColor alone was changed, only ForeColor is
			// copied. Each copy that changes a value notifies the bar.
			if (style.ShouldSerializeBackgroundColor())
				BackgroundColor = style.BackgroundColor;
			if (style.ShouldSerializeForeColor())
				ForeColor = style.ForeColor;
			if (style.ShouldSerializeArrowColor())
				ArrowColor = style.ArrowColor;
			if (style.ShouldSerializeFont())
				Font = style.Font;
		}

		/// <summary>
		/// True when any of the four values differs from its default; TopicPageStyle uses this to
		/// decide whether to serialize the caption.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return ShouldSerializeBackgroundColor() || 
				ShouldSerializeForeColor() || 
				ShouldSerializeArrowColor() || 
				ShouldSerializeFont();
		}
		/// <summary>
		/// Each reset goes through a setter, so a bound bar can be notified up to four times.
		/// </summary>
		internal void Reset()
		{
			ResetBackgroundColor();
			ResetForeColor();
			ResetArrowColor();
			ReseеFont();
		}
	}

	/// <summary>
	/// Holds the caption styles for the normal, mouse-over and pressed states, plus the page body
	/// background and border colors. Caption properties are read-only, and their contents are
	/// serialized member by member.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TopicPageStyle
	{
		private TopicPageCaptionStyle _normalCaption;
		private TopicPageCaptionStyle _mouseOverCaption;
		private TopicPageCaptionStyle _pressedCaption;

		private Color _backgroundColor;
		private Color _borderColor;

		private Color _defaultBackgroundColor;
		private Color _defaultBorderColor;

		private C1TopicBar _bar;

		// ctor
		//
		public TopicPageStyle(
			TopicPageCaptionStyle normalTitle, 
			TopicPageCaptionStyle mouseOverTitle,
			TopicPageCaptionStyle pressedTitle,
			Color backgroundColor, 
			Color borderColor)
		{
			// Stores the given caption objects, not copies; SetBar and UpdateStyle later change
			// them in place.
			_normalCaption = normalTitle;
			_mouseOverCaption = mouseOverTitle;
			_pressedCaption = pressedTitle;

			_backgroundColor = _defaultBackgroundColor = backgroundColor;
			_borderColor = _defaultBorderColor = borderColor;
		}

		[C1Description(typeof(CommandStrings), "TopicPageStyle.NormalCaption", "Gets the style of caption page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle NormalCaption
		{
			get { return _normalCaption; }
		}

		/// <summary>
		/// Serializes the caption's contents only when at least one of its values differs from its
		/// default.
		/// </summary>
		internal bool ShouldSerializeNormalCaption()
		{
			return NormalCaption.ShouldSerialize();
		}
		internal void ResetNormalCaption()
		{
			NormalCaption.Reset();
		}

		[C1Description(typeof(CommandStrings), "TopicPageStyle.MouseOverCaption", "Gets the style of caption page when mouse cursor is over caption of page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle MouseOverCaption
		{
			get { return _mouseOverCaption; }
		}

		internal bool ShouldSerializeMouseOverCaption()
		{
			return MouseOverCaption.ShouldSerialize();
		}
		internal void ResetMouseOverCaption()
		{
			MouseOverCaption.Reset();
		}

		[C1Description(typeof(CommandStrings), "TopicPageStyle.PressedCaption", "Gets the pressed style of caption page.")]			
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle PressedCaption
		{
			get { return _pressedCaption; }
		}

		internal bool ShouldSerializePressedCaption()
		{
			return PressedCaption.ShouldSerialize();
		}
		internal void ResetPressedCaption()
		{
			PressedCaption.Reset();
		}

		[C1Description(typeof(CommandStrings), "TopicPageStyle.BackgroundColor", "Gets the background color of page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;

					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		internal bool ShouldSerializeBackgroundColor()
		{
			return !BackgroundColor.Equals(_defaultBackgroundColor);
		}
		internal void ResetBackgroundColor()
		{
			BackgroundColor = _defaultBackgroundColor;
		}

		[C1Description(typeof(CommandStrings), "TopicPageStyle.BorderColor", "Gets the border color of page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				if (_borderColor != value)
				{
					_borderColor = value;

					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		internal bool ShouldSerializeBorderColor()
		{
			return !BorderColor.Equals(_defaultBorderColor);
		}
		internal void ResetBorderColor()
		{
			BorderColor = _defaultBorderColor;
		}

		public override bool Equals(object obj)
		{
			if (obj is TopicPageStyle)
			{
				TopicPageStyle s2 = (TopicPageStyle)obj;

				// Compares the captions by value through TopicPageCaptionStyle.Equals, then the
				// two colors.
				return (MouseOverCaption.Equals(s2.MouseOverCaption) && 
					NormalCaption.Equals(s2.NormalCaption) && 
					PressedCaption.Equals(s2.PressedCaption) &&
					BorderColor.Equals(s2.BorderColor) && 
					BackgroundColor.Equals(s2.BackgroundColor));
			}
			else
				return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("Normal: {0}; MouseOver: {1}; Pressed: {2}",
				NormalCaption, MouseOverCaption, PressedCaption);
		}

		/// <summary>
		/// Binds the page style and all three captions to the same bar, so a change in any of them
		/// notifies it.
		/// </summary>
		internal void SetBar(C1TopicBar bar)
		{
			_bar = bar;

			_mouseOverCaption.SetBar(bar);
			_normalCaption.SetBar(bar);
			_pressedCaption.SetBar(bar);
		}

		internal void UpdateStyle(TopicPageStyle style)
		{
			// Merges captions with their own UpdateStyle, so a source caption changed only in Font
			// moves only Font; the page colors follow the same non-default rule.
			if (style.ShouldSerializeMouseOverCaption())
				MouseOverCaption.UpdateStyle(style.MouseOverCaption);

			if (style.ShouldSerializeNormalCaption())
				NormalCaption.UpdateStyle(style.NormalCaption);

			if (style.ShouldSerializePressedCaption())
				PressedCaption.UpdateStyle(style.PressedCaption);

			if (style.ShouldSerializeBackgroundColor())
				BackgroundColor = style.BackgroundColor;

			if (style.ShouldSerializeBorderColor())
				BorderColor = style.BorderColor;
		}
	}

	/// <summary>
	/// The end of the list is the top of the stack, so Push and Pop act on the last element.
	/// </summary>
	public class C1Stack : ArrayList  
	{
		//
		// Pushes an element onto the top of the stack.
		//
		// @param item the item to be pushed onto this stack.
		// 
		public void Push (Object o)
		{
			Add(o);
		}

		//
		// Removes the object at the top of this stack and returns that 
		// object as the value of this function.
		// 
		public Object Pop() 
		{
			// The stack must not be empty: with Count 0 the index is -1 and ArrayList throws
			// ArgumentOutOfRangeException.
			int i = Count-1;
			Object obj = this[i];
			RemoveAt(i);
			return(obj);
		}

		//
		// Returns the object at the top of this stack without removing it 
		// from the stack, or null if the stack is empty.
		// 
		public Object Peek() 
		{
			// Returns null on an empty stack, which cannot be told apart from a pushed null; check
			// IsEmpty when that matters.
			int i = Count-1;
			if (i >= 0)
				return this[i];
			else
				return null;
		}

		//
		// Returns the item at the top of the stack.
		//
		// @return the object at the top of the stack.
		//
		public Object Top
		{
			get { return Peek(); }
		}

		//
		// Returns the number of elements on the stack
		//
		public int Length
		{
			get	{ return Count;	}
		}

		//
		// Determines if the stack is empty 
		//
		public bool IsEmpty
		{
			get	{ return Count == 0; }
		}

		//
		// Determines if a given index is within stack bounds
		//

		public bool IsIndexInBounds(int idx)
		{
			// Valid indices run from 0 to Count - 1; with three items, 2 is in bounds and 3 and -1
			// are not.
			return idx >= 0 && idx < Count;
		}
	}

}
