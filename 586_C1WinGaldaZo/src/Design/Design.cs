/*
 * Windows Forms design-time support for the library's input controls: designers that add an About
 * verb, set initial Text and limit resize handles, plus TypeConverters that drive the property
 * grid. Each designer checks its component type in Initialize and keeps a typed reference, which
 * SelectionRules, OnSetComponentDefaults and AboutBox read later. Most converters inspect
 * context.Instance, skip multi-selection (object[]), and turn standard-value lists or text parsing
 * on or off from a boolean or type restriction on the edited object. Others translate between
 * display text and values: margins as four comma-separated integers, GMT offsets as signed hh:mm,
 * culture codes as display names, types as short names, and value intervals in bracket notation.
 * Converters that return InstanceDescriptor let the code serializer write constructor calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Reflection;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using C1.Win.GaldaZo;
using C1.Util.Localization;

namespace C1.Win.GaldaZo.Design
{
	#region Designers

	//============================================================================
	internal class GenericControlDesigner : ControlDesigner
	{
		/// <summary>
		/// Set once in Initialize after the type check; AboutBox hands it to
		/// ProviderInfo.ShowAboutBox.
		/// </summary>
		Control _control;

		//------------------------------------------------------------------------
		public override void Initialize(IComponent c)
		{
			// The base designer is initialized before the type check, so a component that is not a
			// Control throws ArgumentException only after base setup has already run.
			base.Initialize (c);
            if (!(c is Control))
            {
                throw new ArgumentException();
            }
			_control = (Control)c;
			// The verb caption is InputResources.AboutFormatText formatted with the Product of the
			// AssemblyProductAttribute on this designer's own assembly; if that attribute is
			// absent, GetCustomAttribute yields null and reading Product throws. Clicking the verb
			// calls AboutBox.
			this.Verbs.Add(new DesignerVerb(string.Format(LocalizationProvider.JD, InputResources.AboutFormatText, ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product), new EventHandler(AboutBox)));
		}

		//------------------------------------------------------------------------
		private void AboutBox(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(_control);
		}
	}

	//============================================================================
	internal class C1LabelDesigner : ControlDesigner
	{
		//------------------------------------------------------------------------
		private C1Label _label = null;

		//------------------------------------------------------------------------
		public override void Initialize(IComponent c)
		{
			base.Initialize (c);
            if (!(c is C1Label))
            {
                throw new ArgumentException();
            }
			// Stored only after the type check passes, so the null checks below cover calls made
			// before Initialize.
			_label = (C1Label)c;
			this.Verbs.Add(new DesignerVerb(string.Format(LocalizationProvider.JD, InputResources.AboutFormatText, ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product), new EventHandler(AboutBox)));
		}

		//------------------------------------------------------------------------
		private void AboutBox(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(_label);
		}

		//------------------------------------------------------------------------
		public override void OnSetComponentDefaults()
		{
			// Runs when a new label is placed on the design surface; its Text starts as the
			// component's generated Name.
			if (_label != null)
				_label.Text = _label.Name;
		}

		//------------------------------------------------------------------------
		// create shorthand for "no resizing at all" for AutoSize Label
		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules selRules = base.SelectionRules;
				// Clearing AllSizeable removes every resize handle but keeps the Moveable and
				// Visible bits from the base rules; AutoSize is read on each query, so turning it
				// off restores the handles.
				if (_label != null && _label.AutoSize)
					selRules &= ~SelectionRules.AllSizeable;
				return selRules;
			}
		}
	}
	//============================================================================
	internal class C1TextBoxDesigner : ControlDesigner
	{

		//------------------------------------------------------------------------
		private C1TextBox _textBox = null;

		//------------------------------------------------------------------------
		public override void Initialize(IComponent c)
		{
			base.Initialize(c);
            if (!(c is C1TextBox))
            {
                throw new ArgumentException();
            }
			// Same pattern as the label designer: base setup first, then the type check, then the
			// typed reference and About verb.
			_textBox = (C1TextBox)c;
			this.Verbs.Add(new DesignerVerb(string.Format(LocalizationProvider.JD, InputResources.AboutFormatText, ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product), new EventHandler(AboutBox)));
		}

		//------------------------------------------------------------------------
		private void AboutBox(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(_textBox);
		}

		//------------------------------------------------------------------------
		// create shorthand for "no vertical resizing" for one-line AutoSize TextBox
		public override SelectionRules SelectionRules
		{
			get
			{
				// Only the top and bottom handles are removed, so width stays adjustable; a
				// Multiline box keeps all handles even with AutoSize on.
				if (_textBox != null && !_textBox.Multiline && _textBox.AutoSize)
					return base.SelectionRules & ~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable);
				return base.SelectionRules;
			}
		}

		//------------------------------------------------------------------------
		public override void OnSetComponentDefaults()
		{
			// A new text box on the design surface starts with its Name as its Text.
			if (_textBox != null)
				_textBox.Text = _textBox.Name;
		}

	}

	//============================================================================
	internal class C1PictureBoxDesigner : ControlDesigner
	{
		//------------------------------------------------------------------------
		private C1PictureBox _pictBox = null;


		//------------------------------------------------------------------------
		public override void Initialize(IComponent c)
		{
			base.Initialize (c);
			if (!(c is C1PictureBox))
			{
				throw new ArgumentException();
			}
			// Kept for AboutBox; painting and SelectionRules work from base.Component and
			// this.Control instead.
			_pictBox = (C1PictureBox)c;
			this.Verbs.Add(new DesignerVerb(string.Format(LocalizationProvider.JD, InputResources.AboutFormatText, ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product), new EventHandler(AboutBox)));
		}

		//------------------------------------------------------------------------
		private void AboutBox(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(_pictBox);
		}

		//------------------------------------------------------------------------
		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			// The cast requires the component to derive from PictureBox; any other type throws
			// InvalidCastException while painting.
			PictureBox pictureBox = (PictureBox)base.Component;
			// draw border if the border style is none
			if (pictureBox.BorderStyle == BorderStyle.None)
				DrawBorder(pe.Graphics);

			// Base adornments are painted after the dashed border, so selection glyphs draw over
			// it.
			base.OnPaintAdornments(pe);
		}

		//------------------------------------------------------------------------
		private void DrawBorder(Graphics graphics)
		{
			Control control = this.Control;

			Rectangle size = control.ClientRectangle;

			Color borderColor;
			// GetBrightness ranges from 0 to 1: a black background (0) gets a lightened pen, a
			// white one (1) a darkened pen, so the dashed outline stays visible against either.
			if (control.BackColor.GetBrightness() < 0.5)
				borderColor = ControlPaint.Light(control.BackColor);
			else
				borderColor = ControlPaint.Dark(control.BackColor);
			Pen borderPen = new Pen(borderColor);
			borderPen.DashStyle = DashStyle.Dash;
			// DrawRectangle includes the right and bottom edge pixels, so a 100x50 client area
			// becomes a 99x49 rectangle whose outline ends on column 99 and row 49, the last
			// visible ones.
			size.Width -= 1;
			size.Height -= 1;

			graphics.DrawRectangle(borderPen, size);
			// A new pen is made for each paint and released here once the rectangle is drawn.
			borderPen.Dispose();
		}

		//------------------------------------------------------------------------
		// create shorthand for "no resizing at all" for AutoSize C1PictureBox
		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules selRules = base.SelectionRules;
				object component = base.Component;
				// SizeMode is looked up through TypeDescriptor rather than a cast, so a component
				// without that property keeps the base rules unchanged.
				PropertyDescriptor property = TypeDescriptor.GetProperties(base.Component)["SizeMode"];
				if (property != null)
				{
					// The value is unboxed to PictureBoxSizeMode; a property of any other type
					// would throw here.
					PictureBoxSizeMode sizeMode = (PictureBoxSizeMode)property.GetValue(component);
					if (sizeMode == PictureBoxSizeMode.AutoSize)
						selRules &= ~SelectionRules.AllSizeable;
				}
				return selRules;
			}
		}
	}
	#endregion
	#region Converters

	//============================================================================
	internal class GenericExpandableConverter : ExpandableObjectConverter
	{
		// Converts the given object to another type [CanConvertTo(context, destinationType) returns true for this type and the specified type ].

		//------------------------------------------------------------------------
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// convert from string( e.g. deserialize from InstanceDescriptor ) is not supported
			if (sourceType == typeof(string))
				return false;
			// All non-string source types go to ExpandableObjectConverter's default handling.
			return base.CanConvertFrom(context, sourceType);
		}

		//------------------------------------------------------------------------
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			// Converting to a string.
			if (destinationType.Equals(typeof(string)) && value != null)
			{
				// Only the text after the last dot is kept: a value of type Ns.Sub.Widget shows as
				// "Widget", and a type name with no dot is shown whole.
				string fullName = value.GetType().ToString();
				int lastDot = fullName.LastIndexOf('.');
				if (lastDot != -1)
					return fullName.Substring(lastDot + 1);
				return fullName;
			}
			// Non-string targets and null values use the base conversion.
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	//============================================================================
	internal class MarginsConverter : ExpandableObjectConverter
	{
		// Converts the given object to another type [CanConvertTo(context, destinationType) returns true for this type and the specified type ].

		//------------------------------------------------------------------------
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Accepting string lets text typed in the property grid reach ConvertFrom.
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom (context, sourceType);
		}

		//------------------------------------------------------------------------
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// InstanceDescriptor support lets the code serializer emit a Margins constructor call
			// instead of a string.
			if (destinationType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo (context, destinationType);
		}

		//------------------------------------------------------------------------
		// Converts the given object to an object, using the arguments.
		// Force the deserializer to recognize Margins properties.
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Four strings separated by commas
				string margins = ((string)value).Trim();
				// Empty or whitespace-only text yields null rather than a Margins value.
				if (margins.Length == 0)
					return null;

				// Split keeps empty entries: "1,2,3" has three parts and throws
				// WrongMarginsMessage, while "1,2,,4" has four parts but its empty third part
				// fails in the int converter.
				string[] split = margins.Split(new char[] {','});
				int count = split.Length;
				if (count != 4)
					throw new ArgumentException(string.Format(LocalizationProvider.JD, InputResources.WrongMarginsMessage, margins));

				int[] margins_int = new int[count];
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(int));
				for (int i = 0; i < count; ++ i)
				{
					// Each part is parsed by the standard Int32 converter with the supplied
					// culture; a non-numeric part makes that converter throw.
					margins_int[i] = (int)converter.ConvertFromString(context, culture, split[i]);
				}

				// Arguments go in Left, Right, Top, Bottom order, the same order ConvertTo writes
				// text and passes to the constructor, so "10, 20, 5, 0" round-trips as Left 10,
				// Right 20, Top 5, Bottom 0.
				return new Margins(margins_int[0], margins_int[1], margins_int[2], margins_int[3]);
			}
			return base.ConvertFrom (context, culture, value);
		}

		//------------------------------------------------------------------------
		// Converts the given object to another type.
		// Force serializer to recognize Margins properties when calling to InitializeComponent()
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if (value is Margins)
			{
				Margins margins = (Margins)value;

				// Convert to a string representation of four strings separated by commas
				if (destinationType == typeof(string))
				{
					// Each side is formatted with the caller's culture and joined with ", ", the
					// form ConvertFrom splits on commas.
					string[] ret = new string[] {
						margins.Left.ToString(culture),
						margins.Right.ToString(culture),
						margins.Top.ToString(culture),
						margins.Bottom.ToString(culture)
					};
					return string.Join(", ", ret);
				}
				if (destinationType == typeof(InstanceDescriptor))
				{
					Type[] argsTypes = new Type[] {typeof(int), typeof(int), typeof(int), typeof(int)};
					ConstructorInfo ciWithArgs = typeof(Margins).GetConstructor(argsTypes);
					// If Margins has no four-int constructor, conversion falls through to the base
					// call below.
					if (ciWithArgs != null)
					{
						object[] argsValues = new object[] {margins.Left, margins.Right, margins.Top, margins.Bottom};
						return new InstanceDescriptor(ciWithArgs, argsValues);
					}
				}
			}
			// Always call the base to verify that the conversion is valid.
			return base.ConvertTo(context, culture, value, destinationType);
		}

		//------------------------------------------------------------------------
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Sorting by this explicit list shows the sides in the same Left, Right, Top, Bottom
			// order as the text form.
			PropertyDescriptorCollection props = base.GetProperties(context, value, attributes);

			// Always sort the properties.	
			return props.Sort(
				new string[]
				 {
					 "Left",
					 "Right",
					 "Top",
					 "Bottom"
				 });

		}

	}

	//============================================================================
	internal class MultitypeValueConverter : StringConverter
	{

		//------------------------------------------------------------------------
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				// Null instances and multi-selections (object[]) offer no list.
				if (instance != null && !(instance is object[]))
				{
					PropertyInfo piDataType = instance.GetType().GetProperty("DataType");
					if (piDataType != null)
					{
						// DataType is read by reflection; the list is offered only when that
						// property exists and holds typeof(bool), so any other DataType keeps a
						// free text box.
						object val = piDataType.GetValue(instance, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
						return val != null && val.Equals(typeof(bool));
					}
				}
			}
			return false;
		}

		//------------------------------------------------------------------------
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Exclusive equals supported, so a Boolean DataType gets a closed True/False choice
			// and every other case free text.
			return GetStandardValuesSupported(context);
		}

		//------------------------------------------------------------------------
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The values always come from the Boolean converter, whatever the edited instance is.
			return TypeDescriptor.GetConverter(typeof(bool)).GetStandardValues(context);
		}

	}

	//============================================================================
	internal class GMTOffsetPropertyConverter : TimeSpanConverter
	{

		//------------------------------------------------------------------------
		// convert from string only when context.Instance is not CurrentTimeZone
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (context != null)
			{
				object instance = context.Instance;
				// For a single edited instance and string input, parsing is allowed only while its
				// CurrentTimeZone flag is false; when true, typed text is refused. Null context or
				// multi-selection go to TimeSpanConverter.
				if (instance != null && !(instance is object[]) && type.Equals(typeof(string)))
				{
					return ! InternalUtils.GetBoolProperty(instance, "CurrentTimeZone");
				}
			}
			return base.CanConvertFrom (context, type);
		}

		//------------------------------------------------------------------------
		// Convert the "+02:00" to "02:00:00.0000000"
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string str = ((string)value).Trim();
				// "+02:00" becomes "02:00", which TimeSpanConverter reads as two hours; "-03:30"
				// keeps its sign, and a lone "+" is passed on unchanged because the length test
				// fails.
				if (str.Length > 1 && str[0] == '+')
				{
					str = str.Substring (1);
				}
				return base.ConvertFrom(context, culture, str);
			}
			else
			{
				return base.ConvertFrom(context, culture, value);
			}
		}

		//------------------------------------------------------------------------
		// Convert the "02:00:00.0000000" to "+02:00"
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if (destinationType == typeof(string) && value is TimeSpan)
			{
				TimeSpan span = (TimeSpan)value;
				// Capacity 6 fits sign, two hour digits, colon and two minute digits.
				System.Text.StringBuilder builder = new System.Text.StringBuilder(6);
				// Negative spans print a '-' and are negated so the hour and minute parts come out
				// positive: minus 3 h 30 min gives "-03:30".
				if (span.Ticks < 0)
				{
					builder.Append('-');
					span = span.Negate();
				}
				else
				{
					builder.Append('+');
				}

				// Only the Hours and Minutes components are used; days and seconds are dropped, so
				// 1 day 2 hours prints "+02:00".
				builder.Append(span.Hours.ToString("d2", CultureInfo.InvariantCulture));
				builder.Append(':');
				builder.Append(span.Minutes.ToString("d2", CultureInfo.InvariantCulture));
				return builder.ToString();
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

	}

	//============================================================================
	internal class DaylightTimeAdjustmentPropertyConverter : EnumConverter
	{

		//------------------------------------------------------------------------
		public DaylightTimeAdjustmentPropertyConverter(Type type) : base(type)
		{
		}

		//------------------------------------------------------------------------
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && !(instance is object[]))
				{
					// The enum dropdown is offered only while the instance's CurrentTimeZone flag
					// is false.
					return !InternalUtils.GetBoolProperty(instance, "CurrentTimeZone");
				}
			}
			return base.GetStandardValuesSupported(context);
		}

	}

	//============================================================================
	internal abstract class CustomizedBooleanConverter : BooleanConverter
	{

		//------------------------------------------------------------------------
		public abstract string GetPropertyName();

		//------------------------------------------------------------------------
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Subclasses name a boolean property on the edited instance; the True/False list is
			// offered only when that property is true for a single instance.
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && ! (instance is object[]))
				{
					return InternalUtils.GetBoolProperty(instance, GetPropertyName());
				}
			}
			return base.GetStandardValuesSupported(context);
		}

	}


	//============================================================================
	internal class CausesValidationPropertyConverter : CustomizedBooleanConverter
	{
		//------------------------------------------------------------------------
		public override string GetPropertyName()
		{
			// Standard values are gated on the instance's TextDetached flag.
			return "TextDetached";
		}
	}

	//============================================================================
	internal class TextPropertyConverter : StringConverter
	{

		//------------------------------------------------------------------------
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (context != null)
			{
				object instance = context.Instance;
				// Typed text is accepted only for a single instance whose TextDetached is true;
				// other cases use StringConverter's answer.
				if (instance != null && !(instance is object[]) && type.Equals(typeof(string)))
				{
					return InternalUtils.GetBoolProperty(instance, "TextDetached");
				}
			}
			return base.CanConvertFrom(context, type);
		}

	}

	//============================================================================
	internal class LinesPropertyConverter : ArrayConverter
	{
		//------------------------------------------------------------------------
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && ! (instance is object[]))
				{
					// Array elements are expanded in the grid only when TextDetached is true.
					return InternalUtils.GetBoolProperty(instance, "TextDetached");
				}
			}
			return base.GetPropertiesSupported(context);
		}
	}

	//============================================================================
	internal class TabStopPropertyConverter : CustomizedBooleanConverter
	{
		//------------------------------------------------------------------------
		public override string GetPropertyName()
		{
			// Standard values are gated on the instance's PositionVisible flag.
			return "PositionVisible";
		}
	}

	//============================================================================
	internal class CultureDisplayNameComparer : IComparer
	{
		//------------------------------------------------------------------------
		public int Compare(object x, object y)
		{
			// Case-insensitive comparison of DisplayName, using LocalizationProvider.JD; arguments
			// that are not CultureInfo throw InvalidCastException.
			return string.Compare(((CultureInfo)x).DisplayName, ((CultureInfo)y).DisplayName, true, LocalizationProvider.JD);
		}
	}

	//============================================================================
	internal class CultureConverter : TypeConverter
	{
		/// <summary>
		/// Filled lazily by GetStandardValues and shared by every CultureConverter instance because
		/// it is static.
		/// </summary>
		private static StandardValuesCollection _values = null;
		// Two dimension arraylist of names and LCIDs
		private static object[,] _cultureNames;
		// The "Invariant Language (Invariant Country)"'s LCID is 0x7F ( According to the reference of CultureInfo.LCID )
		private const int InvariantCultureLCID = 0x7F;

		//------------------------------------------------------------------------
		static CultureConverter()
		{
			// Create an array of CultureInfo objects for all cultures, sort it by the
			// DisplayName, then cache the standard value array as an array.
			CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

			// Only the specific cultures are sorted; the two fixed rows are written ahead of them
			// afterwards, so they always stay first.
			Array.Sort(cultures, new CultureDisplayNameComparer());
			// Two extra rows hold current culture and invariant culture, so 200 specific cultures
			// give a 202-row table.
			int count = cultures.Length + 2;

			// two elements in an ArrayList for a culture, the first is its LCID and the second is DisplayName
			_cultureNames = new object[count, 2];

			// 1st item
			_cultureNames[0, 0] = 0;
			// Code 0 stands for the current culture; StringToCode and CodeToString both fall back
			// to this row.
			_cultureNames[0, 1] = InputResources.CurrentCultureText;

			// 2nd
			_cultureNames[1, 0] = InvariantCultureLCID;
			_cultureNames[1, 1] = InputResources.InvariantCultureText;
			
			// read all other cultures
			for (int i = 2; i < count; i ++)
			{
				// Row i takes cultures[i - 2] because rows 0 and 1 are reserved.
				CultureInfo ci = cultures[i - 2];
				_cultureNames[i, 0] = ci.LCID;
				_cultureNames[i, 1] = ci.DisplayName;
			}
		}

		//------------------------------------------------------------------------
		internal static int StringToCode(string cultureName)
		{
			// Length counts every cell of the N-by-2 array, so shifting right by one gives the row
			// count: 404 cells give 202 rows.
			int count = _cultureNames.Length >> 1;
			for (int i = 0; i < count; i ++)
			{
				// Matching is case-insensitive and the first matching row wins if two cultures
				// share a display name.
				if (string.Compare((string)_cultureNames[i, 1], cultureName, true, LocalizationProvider.JD) == 0)
				{
					return (int)_cultureNames[i, 0];
				}
			}
			// An unknown name maps to 0, the current-culture row.
			return 0;	// current culture
		}

		//------------------------------------------------------------------------
		internal static string CodeToString(int cultureCode)
		{
			int count = _cultureNames.Length >> 1;
			for (int i = 0; i < count; i ++)
			{
				// Equals on the boxed int compares values; an unknown code returns the
				// current-culture text.
				if (_cultureNames[i, 0].Equals(cultureCode))
				{
					return (string)_cultureNames[i, 1];
				}
			}
			return InputResources.CurrentCultureText;
		}

		//------------------------------------------------------------------------
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertFrom(context, type);
		}

		//------------------------------------------------------------------------
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// The culture argument is ignored; the text is matched against the display names
				// in the table.
				return StringToCode ((string)value);
			}
			return base.ConvertFrom (context, culture, value);
		}


		//------------------------------------------------------------------------
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if (destinationType == typeof(string) && value is int)
			{
				return CodeToString((int)value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		//------------------------------------------------------------------------
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		//------------------------------------------------------------------------
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Exclusive, so the grid offers only the codes in the table.
			return true;
		}

		//------------------------------------------------------------------------
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Built once from the table's code column and reused afterwards.
			if (_values == null)
			{
				int count = _cultureNames.Length >> 1;
				int[] allValues = new int[count];
				for (int i = 0; i < count; i ++)
				{
					allValues[i] = (int)_cultureNames[i, 0];
				}
				_values = new StandardValuesCollection(allValues);
			}

			return _values;
		}

	}

	//============================================================================
	internal class DataTypeConverter : TypeConverter
	{

		//------------------------------------------------------------------------
		private object[,] _names;
		/// <summary>
		/// Per-instance cache of the type column, filled on the first GetStandardValues call.
		/// </summary>
		StandardValuesCollection _values = null;

		//------------------------------------------------------------------------
		public DataTypeConverter()
		{
			// Each row pairs a Type with its short display name; TypeToString and StringToType
			// scan these rows in order.
			this._names = new Object[,] {
				{typeof(bool),		"Boolean"},
				{typeof(byte),		"Byte"},
				{typeof(char),		"Char"},
				{typeof(DateTime),	"DateTime"},
				{typeof(decimal),	"Decimal"},
				{typeof(double),	"Double"},
				{typeof(Guid),		"Guid"},
				{typeof(short),		"Int16"},
				{typeof(int),		"Int32"},
				{typeof(long),		"Int64"},
				{typeof(object),	"Object"},
				{typeof(float),		"Single"},
				{typeof(string),	"String"},
				{typeof(TimeSpan),	"TimeSpan"},
				{typeof(Uri),		"Uri"}
			};
		}

		//------------------------------------------------------------------------
		public DataTypeConverter(object[,] names)
		{
			// The caller's table is stored as given; it must be N-by-2 with a Type in column 0 and
			// a string in column 1, or the casts below throw.
			this._names = names;
		}

		//------------------------------------------------------------------------
		internal string TypeToString(Type type)
		{
			// Row count from the cell count, as in CultureConverter: the default table's 30 cells
			// give 15 rows.
			int numberOfLcids = _names.Length >> 1;
			for (int i = 0; i < numberOfLcids; i ++)
			{
				if (_names[i, 0].Equals(type))
				{
					return (string)_names[i, 1];
				}
			}

			// Types outside the table show their full name, such as "System.Drawing.Color".
			return type.ToString();
		}

		//------------------------------------------------------------------------
		internal Type StringToType(string typeName)
		{
			int numberOfLcids = _names.Length >> 1;
			for (int i = 0; i < numberOfLcids; i ++)
			{
				// Matching is exact and case-sensitive, so "int32" misses the table; unmatched
				// names go to Type.GetType with throwOnError true, which throws instead of
				// returning null.
				if (_names[i, 1].Equals(typeName))
				{
					return (Type)_names[i, 0];
				}
			}

			// if not in the list, try to use reflection item to find it
			return Type.GetType(typeName, true);
		}

		//------------------------------------------------------------------------
		// Returns whether this converter can convert an object of the given type to the type of this converter.
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertFrom(context, type);
		}

		//------------------------------------------------------------------------
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return StringToType ((string)value);
			}
			return base.ConvertFrom (context, culture, value);
		}

		//------------------------------------------------------------------------
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if (destinationType == typeof(string) && value is Type)
			{
				return TypeToString ((Type)value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		//------------------------------------------------------------------------
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		//------------------------------------------------------------------------
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Not exclusive, so a type name not in the list may be typed and is resolved by
			// StringToType.
			return false;
		}

		//------------------------------------------------------------------------
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (_values == null)
			{
				int count = _names.Length >> 1;
				Type[] allValues = new Type[count];
				for (int i = 0; i < count; i ++)
				{
					allValues[i] = (Type)_names[i, 0];
				}
				_values = new StandardValuesCollection(allValues);
			}

			return _values;
		}

	}

	//============================================================================
	internal class FormatTypeConverter : EnumConverter
	{
		/// <summary>
		/// Offered when the instance's type restriction is Numbers.
		/// </summary>
		static readonly StandardValuesCollection _numericValues = new StandardValuesCollection(new object[] {
							FormatTypeEnum.DefaultFormat,
							FormatTypeEnum.UseEvent,
							FormatTypeEnum.CustomFormat,
							FormatTypeEnum.GeneralNumber,
							FormatTypeEnum.Currency,
							FormatTypeEnum.FixedPoint,
							FormatTypeEnum.StandardNumber,
							FormatTypeEnum.Percent,
							FormatTypeEnum.Scientific,
							FormatTypeEnum.RoundTrip,
							FormatTypeEnum.Integer,
							FormatTypeEnum.Hexadecimal});
		/// <summary>
		/// Offered when the instance's type restriction is DateTime.
		/// </summary>
		static readonly StandardValuesCollection _dateTimeValues = new StandardValuesCollection(new object[] {
							FormatTypeEnum.DefaultFormat,
							FormatTypeEnum.UseEvent,
							FormatTypeEnum.CustomFormat,
							FormatTypeEnum.GeneralDate,
							FormatTypeEnum.LongDate,
							FormatTypeEnum.MediumDate,
							FormatTypeEnum.ShortDate,
							FormatTypeEnum.LongTime,
							FormatTypeEnum.MediumTime,
							FormatTypeEnum.ShortTime,
							FormatTypeEnum.LongDateShortTime,
							FormatTypeEnum.LongDateLongTime,
							FormatTypeEnum.ShortDateShortTime,
							FormatTypeEnum.ShortDateLongTime,
							FormatTypeEnum.MonthAndDay,
							FormatTypeEnum.DateAndTimeGMT,
							FormatTypeEnum.DateTimeSortable,
							FormatTypeEnum.GMTSortable,
							FormatTypeEnum.LongDateTimeGMT,
							FormatTypeEnum.YearAndMonth});


		public FormatTypeConverter(Type type) : base(type)
		{
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// A single edited instance always gets a list; otherwise the enum's base answer
			// applies.
			return (context != null && context.Instance != null && !(context.Instance is object[])) || base.GetStandardValuesSupported(context);
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && !(instance is object[]))
				{
					// Only the AnyType restriction makes the list exclusive; the Numbers and
					// DateTime subsets still allow typing.
					return InternalUtils.GetTypeRestriction(instance) == TypeRestrictionEnum.AnyType;
				}
			}

			return base.GetStandardValuesExclusive(context);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && !(instance is object[]))
				{
					// Restrictions other than Numbers and DateTime fall through to the base list
					// of all enum values.
					switch (InternalUtils.GetTypeRestriction(instance))
					{
						case TypeRestrictionEnum.Numbers:
							return _numericValues;
						case TypeRestrictionEnum.DateTime:
							return _dateTimeValues;
					}
				}
			}
			return base.GetStandardValues(context);
		}
	}

	//============================================================================
	internal class ValueIntervalConverter : TypeConverter
	{

		//------------------------------------------------------------------------
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string) || type == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, type);
		}

		//------------------------------------------------------------------------
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if (destinationType == typeof(string))
			{
				// The value is cast without a check, so anything other than a ValueInterval throws
				// InvalidCastException.
				ValueInterval vi = (ValueInterval)value;
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				// An included bound uses a square bracket and an excluded one a parenthesis; with
				// MinValue 0, IncludeMin true and no maximum, the text is "[0, +∞)" when the list
				// separator is ",".
				if (vi.UseMinValue)
				{
					if (vi.IncludeMin)
					{
						builder.Append('[');
					}
					else
					{
						builder.Append('(');
					}
					builder.Append(vi.MinValue.ToString());
				}
				else
				{
					// With no minimum the lower end always shows as open minus infinity.
					builder.Append("(-\u221e");
				}
				// The separator is the ListSeparator of LocalizationProvider.JD's TextInfo,
				// followed by a space.
				builder.Append(LocalizationProvider.JD.TextInfo.ListSeparator);
				builder.Append(' ');
				if (vi.UseMaxValue)
				{
					builder.Append(vi.MaxValue.ToString());
					if (vi.IncludeMax)
					{
						builder.Append(']');
					}
					else
					{
						builder.Append(')');
					}
				}
				else
				{
					builder.Append("+\u221e)");
				}
				return builder.ToString();
			}

			if (destinationType == typeof(InstanceDescriptor))
			{
				// The descriptor calls the (object, object, bool, bool) constructor with the
				// minimum, maximum and the two include flags.
				ConstructorInfo cons = value.GetType().GetConstructor(new Type[] { typeof(object), typeof(object), typeof(bool), typeof(bool)});
				ValueInterval vi = (ValueInterval)value;
				return new InstanceDescriptor(cons, new object[] { vi.MinValue, vi.MaxValue, vi.IncludeMin, vi.IncludeMax});
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

	}

    #endregion

}
