/*
 * Groups three kinds of WinForms list helpers: conversion, comparison and CSS-string parsing in
 * Types; a wrapper around a VScrollBar in VBar; and visual-style drawing in C1XpTheme, with its
 * numeric constants in ThemeConst. Types is stateless, and its methods build on each other: Coerce
 * and CoerceDouble fall back on IsNumeric and ParseDouble, and GetCSSValue relies on IndexOfCSS to
 * skip quoted text. VBar creates and owns its scrollbar control, passes scroll and mouse-enter
 * events back to the owning ListBase.View, and tells the bound external data source when scrolling
 * happens. C1XpTheme draws theme parts through a single VisualStyleRenderer, created only when the
 * operating system supports visual styles.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Globalization;
using C1.Win.C1List.Localization;

namespace C1.Win.C1List.Util
{
	#region Types

	/// <summary>
	/// Holds only static members, so it is never instantiated.
	/// </summary>
	internal class Types
	{
		/// <summary>
		/// The quote character used to wrap CSS values; QUOTEQUOTE is how a quote is escaped inside
		/// a wrapped value.
		/// </summary>
		internal const string QUOTE = "\"";
		internal const string QUOTEQUOTE = "\"\"";

		// Casts type to target type
		internal static object ChangeType (object value, Type conversionType, IFormatProvider provider)
		{
			if (conversionType == null)
			{
				throw new ArgumentNullException("conversionType");
			}
			// For Nullable<T> targets, a null or empty-string value returns null rather than
			// failing; any other value is converted to T, so "5" converted to int? goes through
			// Convert.ChangeType("5", typeof(int)).
			if (conversionType.IsGenericType && conversionType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
			{
				// Before invoking the Convert.ChangeType method, I check to see if the value parameter
				// is an empty String and the corresponding target type is a Nullable type (or actually
				// any value type). If so, return null instead of trying to convert the String value.
				if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
				{
					return null;
				}
				// Because the target type is a nullable type, I convert the target type to its underlying
				// type before invoking the ChangeType method.
				NullableConverter nullableConverter = new NullableConverter(conversionType);
				conversionType = nullableConverter.UnderlyingType;
			}
			return Convert.ChangeType(value, conversionType, provider);
		}

		// Checks the value for numerical contents
		internal static bool IsNumeric(string s)
		{
			// Strips one trailing percent sign, then parses with NumberStyles.Any in the current
			// culture: "12%" gives true, while "" and "%" give false.
			if (s == null || s.Length == 0)
				return false;
			if (s.EndsWith("%"))
				s = s.Substring(0, s.Length-1);
			double r;
			return Double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out r);
		}

		// Checks the specified type for a numeric one
		internal static bool IsNumeric(Type type)
		{
			// A Nullable<T> is judged by its T, so int? counts as numeric; bool and char do not.
			if (IsNullable(type))
				type = type.GetGenericArguments()[0];
			return type == typeof(double)		||
				type == typeof(float)			||
				type == typeof(int)				||
				type == typeof(uint)			||
				type == typeof(long)			||
				type == typeof(ulong)			||
				type == typeof(short)			||
				type == typeof(ushort)			||
				type == typeof(sbyte)			||
				type == typeof(byte)			||
				type == typeof(decimal)
				;
		}

		// Cheks the type for nullable type
		internal static bool IsNullable(Type type)
		{
			// A null type returns false instead of throwing.
			return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
		}

		// Unwrappes string into a double value
		internal static double ParseDouble(string s)
		{
			// Requires a non-null string. Strips the percent sign the same way IsNumeric does, but
			// then divides by 100, so "12.5%" becomes 0.125; unparsable text throws
			// InvalidCastException.
			bool isPercent = s.EndsWith("%");
			if (isPercent)
				s = s.Substring(0, s.Length-1);
			double val;
			if (!Double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out val))
				throw new System.InvalidCastException(Strings.NotANumber);
			if (isPercent)
				val /= 100;
			return val;
		}

		// Compares data
		internal static int Compare(object o1, object o2)
		{
			// DBNull is treated as null, and null sorts before any non-null value; two nulls or
			// equal values compare as 0.
			if (o1 == System.DBNull.Value)
				o1 = null;
			if (o2 == System.DBNull.Value)
				o2 = null;
			if (o1 == null && o2 != null)
				return -1;
			if (o1 != null && o2 == null)
				return 1;
			if (o1 == null && o2 == null)
				return 0;
			if (o1.Equals(o2))
				return 0;
			if (o1 == null)
				o1 = "";
			if (o2 == null)
				o2 = "";
			// Compare values
			try
			{
				if (o1 is IComparable)
				{
					int result = ((IComparable) o1).CompareTo(o2);
					// CompareTo can return any magnitude, so the result is squeezed to -1, 0 or 1.
					return result < 0 ? -1 : (result > 0 ? 1 : 0);
				}
			}
			catch
			{
			}
			// -2 means "not comparable": o1 does not implement IComparable, or CompareTo threw
			// (for example an int compared with a string). Callers must not read it as less-than.
			return -2;
		}

		// Coerces data into the specified type
		internal static object Coerce(object data, Type type)
		{
			// Returns the input unchanged when no conversion is needed. Otherwise it tries the
			// source type's converter, then the target type's converter, then a numeric fallback;
			// a failure at any step is swallowed and the next step is tried.
			if (data == null || type == null || type == typeof(object) || data.GetType() == type)
				return data;
			TypeConverter cvt = TypeDescriptor.GetConverter(data.GetType());
			if (cvt.CanConvertTo(type))
				try
				{
					return cvt.ConvertTo(data, type);
				}
				catch
				{
				}
			cvt = TypeDescriptor.GetConverter(type);
			if (cvt.CanConvertFrom(data.GetType()))
				try
				{
					return cvt.ConvertFrom(data);
				}
				catch
				{				
				}
			// Numeric fallback: the value's text is parsed, percent included, and cast. Casts to
			// integer types truncate, so "50%" to Int32 gives 0; any nonzero value becomes true
			// for Boolean. Char, DateTime, String and non-numeric text all end up as null.
			string sdata = data.ToString();
			if (!IsNumeric(sdata))
				return null;
			double val = ParseDouble(sdata);
			try
			{
				switch (Type.GetTypeCode(type))
				{
					case TypeCode.Boolean:
						return val == 0.0 ? false : true;
					case TypeCode.Byte:
						return (byte) val;
					case TypeCode.Char:
						break;
					case TypeCode.DateTime:
						break;
					case TypeCode.Decimal:
						return (decimal) val;
					case TypeCode.Double:
						return val;
					case TypeCode.Empty:
						break;
					case TypeCode.Int16:
						return (short) val;
					case TypeCode.Int32:
						return (int) val;
					case TypeCode.Int64:
						return (long) val;
					case TypeCode.SByte:
						return (sbyte) val;
					case TypeCode.Single:
						return (float) val;
					case TypeCode.String:
						break;
					case TypeCode.UInt16:
						return (ushort) val;
					case TypeCode.UInt32:
						return (uint) val;
					case TypeCode.UInt64:
						return (ulong) val;
				}
			}
			catch
			{
			}
			return null;
		}

		// Corrces data into double
		internal static double CoerceDouble(object data)
		{
			// Strings are parsed like ParseDouble, so "25%" gives 0.25 and non-numeric text gives
			// NaN. Other values are unboxed by their exact TypeCode. Bool, DateTime or null input
			// (whose GetType throws inside the try) give NaN.
			if (data is string)
			{
				string sdata = data.ToString();
				if (!IsNumeric(sdata))
					return Double.NaN;
				return ParseDouble(sdata);
			}
			try
			{
				switch (Type.GetTypeCode(data.GetType()))
				{
					case TypeCode.Byte:
						return (byte) data;
					case TypeCode.Decimal:
						return (double)(decimal) data;
					case TypeCode.Double:
						return (double) data;
					case TypeCode.Int16:
						return (short) data;
					case TypeCode.Int32:
						return (int) data;
					case TypeCode.Int64:
						return (long) data;
					case TypeCode.SByte:
						return (sbyte) data;
					case TypeCode.Single:
						return (float) data;
					case TypeCode.UInt16:
						return (ushort) data;
					case TypeCode.UInt32:
						return (uint) data;
					case TypeCode.UInt64:
						return (ulong) data;
				}
			}
			catch
			{
			}
			return double.NaN;
		}

		// Gets data from a string
		internal static object FromString(string data, Type type)
		{
			// A Type target is resolved by name through Type.GetType; any other target is parsed
			// in the invariant culture by its TypeConverter. Any exception gives null.
			try
			{
				// Special case
				if (type == typeof(Type))
					return Type.GetType(data);
				return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(data);
			}
			catch
			{
			}
			return null;
		}

		// Converts data to string
		internal static string ToString(object data)
		{
			// data must not be null, because GetType runs outside the try; a conversion failure
			// gives null.
			TypeConverter cvt = TypeDescriptor.GetConverter(data.GetType());
			try
			{
				return cvt.ConvertToInvariantString(data);
			}
			catch
			{
			}
			return null;
		}

		// Enquotes value
		internal static string EncodeCSSValue(string value)
		{
			// Chars ", and \t are forbidden in CSS descriptions
			value = value.Replace('\t', ' ');
			// Remove paired enquotes
			if (value.Length > 1 && value.StartsWith(QUOTE) && value.EndsWith(QUOTE))
				value = value.Substring(1, value.Length - 2);
			// Enquote the whole string
			return QUOTE + value.Replace(QUOTE, QUOTEQUOTE) + QUOTE;
		}

		// Gets CSS value from string
		internal static string GetCSSValue(string str, string propName)
		{
			// Finds "propName:" outside quotes, then the next ";" outside quotes. For a:1;b:"x;y";
			// with propName b, i lands on the colon at 5, and the ";" at 8 is skipped as quoted,
			// so j is 11; the text "x;y" (with its quotes) is then unwrapped to x;y. A missing
			// name or a missing closing ";" gives null.
			int i = IndexOfCSS(str, propName + ":");
			if (i < 0)
				return null;
			i += propName.Length;
			int j = IndexOfCSS(str, ";", i);
			if (j < 0)
				return null;
			// Starting at i + 1 drops the colon; surrounding whitespace is kept.
			str = str.Substring(i + 1, j - i - 1);
			// Remove enquotes if any
			if (str.Length > 1 && str.StartsWith(QUOTE) && str.EndsWith(QUOTE))
			{
				// Unwrapping and un-doubling reverse what EncodeCSSValue does.
				str = str.Substring(1, str.Length - 2);
				// Remove duplicated enquotes
				str = str.Replace(QUOTEQUOTE, QUOTE);
			}
			return str;
		}

		// Gets index of item in CSS string. Ignores contents within enquotes.
		private static int IndexOfCSS(string s, string item)
		{
			return IndexOfCSS(s, item, 0);
		}

		// Gets index of item in CSS string. Ignores contents within enquotes.
		private static int IndexOfCSS(string s, string item, int startIndex)
		{
			// Counts the quote characters before each match; an odd count means the match lies
			// inside a quoted value, so the search moves on. A doubled quote toggles twice and
			// leaves the state unchanged. Returns -1 when nothing unquoted is found.
			int i = s.IndexOf(item, startIndex);
			while (i > -1)
			{
				bool quoted = false;
				for (int j = 0; j < i; ++j)
					if (s[j] == QUOTE[0])
						quoted = !quoted;
				if (!quoted)
					break;
				i = s.IndexOf(item, i + 1);
			}
			return i;
		}
	}
	#endregion

	#region VBar
	/// <summary>
	/// Represent a vertical scrollbar used in listview.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(GenericTypeConverter))] 
	public class VBar : IDisposable
	{
		/// <summary>
		/// Remembers the requested visibility separately from m_ctrl.Visible, which WinForms
		/// reports as false while a parent is hidden.
		/// </summary>
		private bool _visibility;
		private bool m_disposed;

		/// <summary>
		/// Starts as Automatic, matching the DefaultValue attribute on Style.
		/// </summary>
		private ScrollBarStyleEnum m_style = ScrollBarStyleEnum.Automatic;
		private ListBase.View m_view;
		private VScrollBar m_ctrl;


		public VBar(ListBase.View owner)
		{
			m_view = owner;
			m_ctrl = new VScrollBar();
			// A 0..0 range means nothing scrolls until the view sets Maximum.
			m_ctrl.Minimum = m_ctrl.Maximum = 0;
			m_ctrl.Scroll += new ScrollEventHandler(OnScroll);
			m_ctrl.MouseEnter += new EventHandler(OnMouseEnter);
		}
	
		#region IDisposable Members

		/// <summary>
		/// Has no finalizer; m_disposed makes repeated Dispose calls harmless.
		/// </summary>
		void System.IDisposable.Dispose()
		{
			Dispose(true);
		}

		public virtual void Dispose(bool disposing)
		{
			if(!this.m_disposed)
			{
				if(disposing)
				{
					// Unhooks the handlers before disposing the control, so the disposed control
					// no longer refers back to this object.
					m_ctrl.Scroll -= new ScrollEventHandler(OnScroll);
					m_ctrl.MouseEnter -= new EventHandler(OnMouseEnter);
					m_ctrl.Dispose();
				}
				m_disposed = true;
			}
		}


		/// <summary>
		/// Passes the scroll to the view first, then notifies the external data source if one is
		/// attached.
		/// </summary>
		private void OnScroll(
			object sender,
			ScrollEventArgs e)
		{
			if(m_view != null)
			{
				m_view.ScrollVertical(e);
				// 26776 - notify the external data source of the scrolling:
				if(m_view.m_owner != null && m_view.m_owner.m_C1DataSource != null)
					m_view.m_owner.m_C1DataSource.BoundControlScrolled();
			}
		}

		/// <summary>
		/// The pointer entering the scrollbar is treated as leaving the list: the view ends its
		/// hover handling and restores the cursor.
		/// </summary>
		private void OnMouseEnter(
			object sender,
			System.EventArgs e)
		{
			if(m_view != null)
			{
				m_view.OnMouseLeave();
				m_view.PopCursor();
			}
		}
		#endregion

		/// <summary>
		/// Gets the ScrollBar control itself. Internal use only.
		/// </summary>
		internal VScrollBar Control
		{
			get{return m_ctrl;}
		}

		/// <summary>
		/// Lays the view out again for the new scrollbar size, then repaints it.
		/// </summary>
		internal void Refresh()
		{
			m_view.OnSize();
			m_view.Invalidate();
		}

		public int Width
		{
			get{return m_ctrl.Width;}
			set
			{
				// Negative widths throw; the view is laid out again only while the bar is visible.
				if(value < 0)
					throw new ArgumentOutOfRangeException(Strings.ValueGreaterZeroIsValid);
				m_ctrl.Width = value;
				if(this.Visible)
					Refresh();
			}
		}

		/// <summary>
		/// Following the designer's ShouldSerialize/Reset pattern, Width is saved only when it
		/// differs from the system scrollbar width, and ResetWidth restores that width.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWidth()
		{
			return m_ctrl.Width != SystemInformation.VerticalScrollBarWidth;
		}

		public void ResetWidth()
		{
			m_ctrl.Width = SystemInformation.VerticalScrollBarWidth;
		}

		internal int Height
		{
			get{return m_ctrl.Height;}
			set{m_ctrl.Height=value;}
		}

		[DefaultValue(ScrollBarStyleEnum.Automatic)]
		public ScrollBarStyleEnum Style
		{
			get{return m_style;}
			set
			{
				// Assigning the current style again does nothing; a real change makes the view
				// recompute which scrollbars to show.
				if(value !=this.Style)
				{
					m_style = value;
					m_view.DisplayScrollBars();
				}
			}
		}

		[Browsable(false)]
		public bool Visible
		{
			get{return m_ctrl.Visible;}
		}

		internal void SetVisible(
			bool visible)
		{
			// Updates the control and the remembered flag together so they stay in step.
			m_ctrl.Visible = visible;
			_visibility = visible;
		}

		internal bool Visibility
		{
			get{return _visibility;}
			set{_visibility = value;}
		}

		internal Point Location
		{
			get{return m_ctrl.Location;}
			set{m_ctrl.Location=value;}
		}

		internal int Maximum
		{
			get{return m_ctrl.Maximum;}
			set
			{
				// Negative values are ignored silently; the same rule applies to Minimum,
				// LargeChange, SmallChange and Value.
				if(value >= 0)
					m_ctrl.Maximum = value;
			}
		}

		internal int Minimum
		{
			get{return m_ctrl.Minimum;}
			set
			{
				if(value >= 0)
					m_ctrl.Minimum = value;
			}
		}
		internal int LargeChange
		{
			get{return m_ctrl.LargeChange;}
			set
			{
				if(value >= 0)
					m_ctrl.LargeChange = value;
			}
		}

		internal int SmallChange
		{
			get{return m_ctrl.SmallChange;}
			set
			{
				if(value >= 0)
					m_ctrl.SmallChange = value;
			}
		}
		internal int Value
		{
			get{return m_ctrl.Value;}
			set
			{
				if(value >= 0)
				{
					// VScrollBar throws ArgumentOutOfRangeException for values outside
					// Minimum..Maximum. Setting Value in code notifies the data source just as a
					// user scroll does.
					m_ctrl.Value = value;
					// 26776 - notify the external data source of the scrolling:
					if(m_view.m_owner.m_C1DataSource != null)
						m_view.m_owner.m_C1DataSource.BoundControlScrolled();
				}
			}
		}

		public override string ToString()
		{
			return "Vertical ScrollBar";
		}
	}
	#endregion

	#region State enums

	/// <summary>
	/// Part and state ids for the EDIT theme class and border flags; the combined values are
	/// bitwise ORs of the single flags.
	/// </summary>
	internal class ThemeConst
	{
		// Parts
		internal const int EP_EDITTEXT = 1;
		internal const int EP_CARET = 2;

		// States
		internal const int ETS_NORMAL = 1;
		internal const int ETS_HOT = 2;
		internal const int ETS_SELECTED = 3;
		internal const int ETS_DISABLED = 4;
		internal const int ETS_FOCUSED = 5;
		internal const int ETS_READONLY = 6;
		internal const int ETS_ASSIST = 7;

		// Border Types
		internal const int BDR_RAISEDOUTER = 0x0001;
		internal const int BDR_SUNKENOUTER = 0x0002;
		internal const int BDR_RAISEDINNER = 0x0004;
		internal const int BDR_SUNKENINNER = 0x0008;
    
		internal const int BDR_OUTER = (BDR_RAISEDOUTER | BDR_SUNKENOUTER);
		internal const int BDR_INNER = (BDR_RAISEDINNER | BDR_SUNKENINNER);
		internal const int BDR_RAISED = (BDR_RAISEDOUTER | BDR_RAISEDINNER);
		internal const int BDR_SUNKEN = (BDR_SUNKENOUTER | BDR_SUNKENINNER);
    
		internal const int EDGE_RAISED = (BDR_RAISEDOUTER | BDR_RAISEDINNER);
		internal const int EDGE_SUNKEN = (BDR_SUNKENOUTER | BDR_SUNKENINNER);
		/// <summary>
		/// Example: EDGE_ETCHED = 0x0002 | 0x0004 = 6.
		/// </summary>
		internal const int EDGE_ETCHED = (BDR_SUNKENOUTER | BDR_RAISEDINNER);
		internal const int EDGE_BUMP   = (BDR_RAISEDOUTER | BDR_SUNKENINNER);

		// Border Flags
		internal const int BF_LEFT = 0x0001;
		internal const int BF_TOP = 0x0002;
		internal const int BF_RIGHT = 0x0004;
		internal const int BF_BOTTOM = 0x0008;
    
		internal const int BF_TOPLEFT = (BF_TOP | BF_LEFT);
		internal const int BF_TOPRIGHT = (BF_TOP | BF_RIGHT);
		internal const int BF_BOTTOMLEFT = (BF_BOTTOM | BF_LEFT);
		internal const int BF_BOTTOMRIGHT = (BF_BOTTOM | BF_RIGHT);
		/// <summary>
		/// BF_RECT combines all four sides into 0x000F.
		/// </summary>
		internal const int BF_RECT = (BF_LEFT | BF_TOP | BF_RIGHT | BF_BOTTOM);

		internal const int BF_DIAGONAL = 0x0010;

		internal const int BF_DIAGONAL_ENDTOPRIGHT = (BF_DIAGONAL | BF_TOP | BF_RIGHT);
		internal const int BF_DIAGONAL_ENDTOPLEFT = (BF_DIAGONAL | BF_TOP | BF_LEFT);
		internal const int BF_DIAGONAL_ENDBOTTOMLEFT = (BF_DIAGONAL | BF_BOTTOM | BF_LEFT);
		internal const int BF_DIAGONAL_ENDBOTTOMRIGHT = (BF_DIAGONAL | BF_BOTTOM | BF_RIGHT);

		// These come later since they don't have a "logical" direction for the diagonal
		internal const int BF_MIDDLE = 0x0800;  /* Fill in the middle */
		internal const int BF_SOFT = 0x1000;    /* For softer buttons */
		internal const int BF_ADJUST = 0x2000;  /* Calculate the space left over */
		internal const int BF_FLAT = 0x4000;    /* For flat rather than 3D borders */
		internal const int BF_MONO = 0x8000;    /* For monochrome borders */    
	}

	/// <summary>
	/// Every Draw method sets the renderer's class, part and state, and then paints into the given
	/// rectangle.
	/// </summary>
	internal class C1XpTheme : IDisposable
	{
		private VisualStyleRenderer renderer;
		protected Control _control;

		/// <summary>
		/// The renderer is created here only when visual styles are supported; otherwise it stays
		/// null and the Renderer getter tries again later.
		/// </summary>
		internal C1XpTheme(Control control)
		{
			if (Available)
			{
				renderer = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Normal);
			}
			_control = control;
		}

		/// <summary>
		/// Lazy setup through a ref field: a new theme is created only when theme is null, and true
		/// tells the caller that it just created one.
		/// </summary>
		internal static bool Create(Control control, ref C1XpTheme theme)
		{
			if (theme == null)
			{
				theme = new C1XpTheme(control);
				return true;
			}
			return false;
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			Close();
		}
		#endregion

		/// <summary>
		/// Dispose only calls this method, which does nothing here; subclasses can override it to
		/// release resources.
		/// </summary>
		internal virtual void Close()
		{
		}

		/// <summary>
		/// Reports whether the operating system supports visual styles, with exceptions mapped to
		/// false; IsActive instead reports whether the application renders with them.
		/// </summary>
		internal static bool Available
		{
			get
			{
				try
				{//OS selector
					return VisualStyleRenderer.IsSupported;
				}
				catch
				{
				}
				return false;
			}
		}

		internal static bool IsActive()
		{
			try
			{//Theme selector
				return Application.RenderWithVisualStyles;
			}
			catch
			{
				return false;
			}
		}

		internal VisualStyleRenderer Renderer
		{
			get
			{
				// Still returns null when styles are unsupported, so the Draw methods need
				// Available to be true first.
				if (renderer == null && Available)
				{
					renderer = new VisualStyleRenderer(
						VisualStyleElement.Button.PushButton.Normal);
				}
				return renderer;
			}
		}

		internal void DrawPushButton(Graphics g, Rectangle rc, ThemeStateEnum state)
		{
			Rectangle	clip = Rectangle.Round(g.ClipBounds);
			// ThemeStateEnum values are cast straight to theme state ids, so the enum numbering
			// has to match the theme's states.
			Renderer.SetParameters("BUTTON", 1, (int) state);
			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawComboButton(Graphics g, Rectangle rc, ThemeStateEnum state)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			Renderer.SetParameters("COMBOBOX", 1, (int) state);
			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawGlyphTreeOpenClose(Graphics g, Rectangle rc, bool closed)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			// Part 2 of TREEVIEW is the expand glyph: state 1 draws it closed and state 2 draws it
			// open.
			Renderer.SetParameters("TREEVIEW", 2, closed ? 1 : 2);
			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawRadioButton(Graphics g, Rectangle rc, ThemeStateEnum state, CheckState check)
		{
			Rectangle	clip = Rectangle.Round(g.ClipBounds);
			// Checked states follow the four unchecked ones, so state 2 checked becomes 6.
			int offset = (int) state;
			if (check == CheckState.Checked)
				offset += 4;
			Renderer.SetParameters("BUTTON", 2, offset);
			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawCheckBox(Graphics g, Rectangle rc, ThemeStateEnum state, CheckState check)
		{
			Rectangle	clip = Rectangle.Round(g.ClipBounds);
			// For check boxes, Indeterminate adds 8, placing it after the unchecked and checked
			// ranges.
			int offset = (int) state;
			if (check == CheckState.Checked)
				offset += 4;
			else if (check == CheckState.Indeterminate)
				offset += 8;
			Renderer.SetParameters("BUTTON", 3, offset);
			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawHeader(Graphics g, Rectangle rc, ThemeStateEnum state)
		{
			// Unlike the other methods, no clip rectangle is passed here, so the whole rectangle
			// is drawn.
			Renderer.SetParameters("HEADER", 1, (int) state);
			Renderer.DrawBackground(g, rc);
		}

		internal void DrawEditBorder(Graphics g, Rectangle rc, bool enabled)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			// Only the normal and disabled edit states are used, chosen by enabled.
			Renderer.SetParameters("EDIT", ThemeConst.EP_EDITTEXT, enabled ? ThemeConst.ETS_NORMAL : ThemeConst.ETS_DISABLED);
			Renderer.DrawBackground(g, rc, clip);
		}
	}
	#endregion
}
