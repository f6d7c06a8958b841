using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using System.Text;

using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// This class allows to specify how the parsing should be performed in the GaldaZo's Text to Value conversion.
	/// </summary>

	[
	TypeConverter(typeof(Design.GenericInheritConverter))
	]
	public class ParseInfo : MarshalByRefObject, IDisposable, ICustomTypeDescriptor, IFlagsUpdateValidatorHost
	{
		#region Constructor and dtor		

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control">Host control.</param>
		internal ParseInfo(System.Windows.Forms.Control control, ParseDelegate parseHandler, ParseDelegate postParseHandler)
		{
			// assign arguments
			if (!(control is IGaldaZoControl))
			{
				// Properties read from the host through IGaldaZoControl members, so only that control
				// type can own the settings.
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			}
			
			this.host = (IGaldaZoControl)control;
			TypeRestrictionEnum typeRestrict = this.host.GetTypeRestriction();
			
			// construct validators, name implicitly determines target's name for correct error messages.
			this.inheritValidator = FlagsConverter.NewUpdateValidator(this,"Inherit");
			// A style validator is created only when its type can occur under the host
			// restriction. The style setters treat a missing validator as permission to update.
			if (typeRestrict != TypeRestrictionEnum.DateTime)
				this.numberStyleValidator = FlagsConverter.NewUpdateValidator(this,"NumberStyle");
			if (typeRestrict != TypeRestrictionEnum.Numbers)
				this.dateTimeStyleValidator = FlagsConverter.NewUpdateValidator(this, "DateTimeStyle");

			this.parseHandler = parseHandler;
			this.postParseHandler = postParseHandler;
		}

		#region IDisposable

        /// <summary>
		/// Dispose method implementation.
		/// </summary>
		void IDisposable.Dispose() { }
		
		#endregion

		#endregion

		#region Finding update validators

		// update validators of the flag properties
		private IFlagsUpdateValidator inheritValidator;
		private IFlagsUpdateValidator numberStyleValidator;
		private IFlagsUpdateValidator dateTimeStyleValidator;


		// validator lookup by property name
		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string propertyName)
		{	// return property's validator
			// Unknown names return null, as do the style names whose validator was not created for
			// the current restriction.
			switch (propertyName)
			{
				case "Inherit":
					return inheritValidator;
				case "NumberStyle":
					return numberStyleValidator;
				case "DateTimeStyle":
					return dateTimeStyleValidator;
				default:
					return null;
			}
		}
		
		#endregion

		#region Internal Properties

		// Collection of inherited flags. 
		// When corresponding bit is set and correponding property
		// is requested, host property value will be accessed.
		
		private ParseInfoInheritFlags ipps = ParseInfoInheritFlags.All;
		private bool caseSensitive;
		private FormatTypeEnum formatType = FormatTypeEnum.DefaultFormat;
		private NumberStyleFlags numberStyle = NumberStyleFlags.Any;
		private string customFormat = "";
		private string errorMessage = "";
		private DateTimeStyleFlags dateTimeStyle = DateTimeStyleFlags.AllowWhiteSpaces;
		
		private string nullText = "";
		private bool emptyAsNull;
		private bool trimStart;
		private bool trimEnd = true;

		private readonly IGaldaZoControl host;	// Host control
		private readonly ParseDelegate parseHandler, postParseHandler;

		#endregion

		#region ICustomTypeDescriptor interface implementation
		
		/// <summary>
		/// Returns a collection of custom attributes for this instance of a component.
		/// </summary>	 
		/// <returns>A <see cref="T:System.ComponentModel.AttributeCollection">AttributeCollection</see> containing the attributes for this object.</returns>
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{	// return default attributes collection
			return TypeDescriptor.GetAttributes(this, true);
		}

		/// <summary>
		/// Returns the class name of this instance of a component.
		/// </summary>		  
		/// <returns>The class name of the object, or null if the class does not have a name.</returns>
		string ICustomTypeDescriptor.GetClassName()
		{	// return default type
			return TypeDescriptor.GetClassName(this, true);
		}

		/// <summary>
		/// Returns the name of this instance of a component.
		/// </summary>		 
		/// <returns>The name of the object, or null if the object does not have a name.</returns>
		string ICustomTypeDescriptor.GetComponentName()
		{	// return default component's name
			return TypeDescriptor.GetComponentName(this, true);
		}

		/// <summary>
		/// Returns a type converter for this instance of a component.
		/// </summary>		 
		/// <returns>A <see cref="T:System.ComponentModel.TypeConverter">TypeConverter</see> that is the converter for this object, or null if there is no <see cref="T:System.ComponentModel.TypeConverter">TypeConverter</see> for this object.</returns>
		TypeConverter ICustomTypeDescriptor.GetConverter()
		{	// return default converter
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <summary>
		/// Returns the default event for this instance of a component.
		/// </summary>		  
		/// <returns>An <see cref="T:System.ComponentModel.EventDescriptor">EventDescriptor</see> that represents the default event for this object, or null if this object does not have events.</returns>
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{	// return default event
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		/// <summary>
		/// Returns the default property for this instance of a component.
		/// </summary>		 
		/// <returns>A <see cref="T:System.ComponentModel.PropertyDescriptor">PropertyDescriptor</see> that represents the default property for this object, or null if this object does not have properties.</returns>
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{	// return default property
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		/// <summary>
		/// Returns an editor of the specified type for this instance of a component.
		/// </summary>		 
		/// <param name="editorBaseType">A <see cref="T:System.Type">Type</see> that represents the editor for this object.</param>
		/// <returns>An <see cref="T:System.Object">Object</see> of the specified type that is the editor for this object, or null if the editor cannot be found.</returns>
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{	// return default editor
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <summary>
		/// Returns the events for this instance of a component.
		/// </summary>		  
		/// <returns>An <see cref="T:System.ComponentModel.EventDescriptorCollection">EventDescriptorCollection</see> that represents the events for this component instance.</returns>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{	// return default events collection
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// Returns the events for this instance of a component using the specified attribute array as a filter.
		/// </summary>		 
		/// <param name="attributes">An array of type <see cref="T:System.Attribute">Attribute</see> that is used as a filter.</param>
		/// <returns>An <see cref="T:System.ComponentModel.EventDescriptorCollection">EventDescriptorCollection</see> that represents the events for this component instance that match the given set of attributes.</returns>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{	// return default events collection
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		/// <summary>
		/// Returns the properties for this instance of a component.
		/// </summary>		 
		/// <returns>A <see cref="T:System.ComponentModel.PropertyDescriptorCollection">PropertyDescriptorCollection</see> that represents the properties for this component instance.</returns>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{	// get default properties and filter them by TypeRestriction
			PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(this, true);
		
			return FilterProperties(pds);
		}

		private PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection pds)
		{	// if restriction is None - return original collection
			// Under a type restriction the style property of the excluded kind is hidden from
			// designers. Numbers hides DateTimeStyle, and any other restriction hides NumberStyle.
			TypeRestrictionEnum tr = this.host.GetTypeRestriction();
			if (tr == TypeRestrictionEnum.AnyType)
			{
				return pds;
			}

			string propToRemove;
			if (tr == TypeRestrictionEnum.Numbers)
			{
				propToRemove = "DateTimeStyle";
			}
			else
			{
				propToRemove = "NumberStyle";
			}

			// iterate through collection while excluding the prop
			ArrayList filteredPd = new ArrayList(pds.Count);
            foreach (PropertyDescriptor pd in pds)
			{
				if (pd.Name != propToRemove)
				{
					filteredPd.Add(pd);
				}
			}

			// copy to fresh collection
			PropertyDescriptor[] newPd = new PropertyDescriptor[filteredPd.Count];
			filteredPd.CopyTo(newPd, 0);
			// A new collection is built because the filtered descriptors must not be added to the
			// collection returned by TypeDescriptor.
			return new PropertyDescriptorCollection(newPd);
		}

		/// <summary>
		/// Returns the properties for this instance of a component using the attribute array as a filter.
		/// </summary>		  
		/// <param name="attributes">An array of type <see cref="T:System.Attribute">Attribute</see> that is used as a filter.</param>
		/// <returns>A <see cref="T:System.ComponentModel.PropertyDescriptorCollection">PropertyDescriptorCollection</see> that represents the filtered properties for this component instance.</returns>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(System.Attribute[] attributes)
		{	// return filtered properties collection
			return FilterProperties(TypeDescriptor.GetProperties(this, true));
		}

		/// <summary>
		/// Returns an object that contains the property described by the specified property descriptor.
		/// </summary>		  
		/// <param name="propertyDescriptor">The <see cref="T:System.ComponentModel.PropertyDescriptor">PropertyDescriptor</see> for which to retrieve the owner.</param>
		/// <returns>An <see cref="T:System.Object">Object</see> that represents the owner of the specified property.</returns>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor propertyDescriptor)
		{
			return this;
		}
		
		#endregion

		#region Public Properties

		#region Property taking part in inheritance


		[

		C1Description("ParseInfo.Inherit", "Manages inheritance of the ParseInfo properties from the host control properties."),
		DefaultValue(ParseInfoInheritFlags.All),
		ParenthesizePropertyName(true),
		RefreshProperties(RefreshProperties.All),
		Browsable(false),
		Localizable(true)

		]

		/// <summary>
		/// Manages inheritance of the ParseInfo properties from the host control properties.
		/// </summary>
		public ParseInfoInheritFlags Inherit
		{
			get { return this.ipps; }
			// The Inherit value changes only when its update validator allows the transition from
			// the old flags to the new ones.
			set { if (this.inheritValidator.NeedsUpdate(this.ipps,value)) this.ipps=value; }
		}

		
		[

		C1Description("ParseInfo.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)

		]

		public bool CaseSensitive
		{
			get
			{
				// While the bit is set the stored field is ignored and the host value is returned,
				// so the field only takes effect after an explicit set.
				if ((this.ipps & ParseInfoInheritFlags.CaseSensitive) != 0)
				{	// getting from host
					return this.host.GetCaseSensitive();
				}
				return this.caseSensitive;
			}
			set
			{
				this.caseSensitive = value;
				// Any assignment, even one equal to the host value, stops inheritance for this
				// property.
				this.ipps &= ~ParseInfoInheritFlags.CaseSensitive;
			}
		}

        /// <summary>
        /// Determines whether the <see cref="P:CaseSensitive"/> property should be persisted.
        /// </summary>
        /// <returns>True if we are not inheriting and value changed, otherwise - False.</returns>
        protected bool ShouldSerializeCaseSensitive()
		{
			// Boolean settings are persisted only when overridden and different from the host
			// value. Overriding with the host value therefore stores nothing, and after reload the
			// property inherits again.
			return (this.ipps&ParseInfoInheritFlags.CaseSensitive)==0 && this.caseSensitive != this.host.GetCaseSensitive();
		}
        
		/// <summary>
		/// Resets the <see cref="P:CaseSensitive"/> property.
		/// </summary>
		protected void ResetCaseSensitive()
		{
			// The host value is copied into the field so that the field does not hold a stale
			// override when the bit is cleared again.
			this.caseSensitive = this.host.GetCaseSensitive();
			this.ipps |= ParseInfoInheritFlags.CaseSensitive;
		}

		[

		C1Description("ParseInfo.FormatType", "The format used for parsing."),
		TypeConverter(typeof(Design.FormatTypeConverter)),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)

		]

		/// <summary>
		/// The format used in parsing.
		/// </summary>
		public FormatTypeEnum FormatType
		{
			get
			{
				if ((this.ipps & ParseInfoInheritFlags.FormatType) != 0)
				{	// getting from host
					return this.host.GetFormatType();
				}
				return this.formatType;
			}
			set
			{
				this.formatType = value;
				this.ipps &= ~ParseInfoInheritFlags.FormatType;
			}
		}

        /// <summary>
        /// Determines whether the <see cref="P:FormatType"/> property should be persisted.
        /// </summary>
        /// <returns>True if we are not inheriting and value changed, otherwise - False.</returns>
        protected bool ShouldSerializeFormatType()
		{
			// String and enum overrides are compared with their defaults, not with the host value.
			return (this.ipps&ParseInfoInheritFlags.FormatType)==0 && this.formatType != FormatTypeEnum.DefaultFormat;
		}

		/// <summary>
		/// Resets the <see cref="P:FormatType"/> property.
		/// </summary>
		protected void ResetFormatType()
		{
			this.formatType = FormatTypeEnum.DefaultFormat;
			this.ipps |= ParseInfoInheritFlags.FormatType;
		}


		[

		C1Description("ParseInfo.CustomFormat", "Custom format specifier (in parsing used for DateTime and Boolean types only)."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)

		]

		/// <summary>
		/// Gets or sets a custom format specifier to be used to format objects or parse dates in Text to Value conversion.
		/// </summary>
		public string CustomFormat
		{
			get
			{
				if ((this.ipps & ParseInfoInheritFlags.CustomFormat) != 0)
				{	// getting from host
					return this.host.GetCustomFormat();
				}
				return this.customFormat;
			}
			set
			{
				// Null is stored as an empty string, so the getter never returns null when not
				// inheriting.
				this.customFormat = value == null ? "" : value;
				this.ipps &= ~ParseInfoInheritFlags.CustomFormat;
			}
		}

        /// <summary>
        /// Determines whether the <see cref="P:CustomFormat"/> property should be persisted.
        /// </summary>
        /// <returns>True if we are not inheriting and value changed, otherwise - False.</returns>
        protected bool ShouldSerializeCustomFormat()
		{
			return (this.ipps&ParseInfoInheritFlags.CustomFormat)==0 && !this.customFormat.EmptyOrNull();
		}

		/// <summary>
		/// Resets the <see cref="P:CustomFormat"/> property.
		/// </summary>
		protected void ResetCustomFormat()
		{
			this.customFormat = "";
			this.ipps |= ParseInfoInheritFlags.CustomFormat;
		}

		[

		C1Description("ParseInfo.NullText", "The string representing DbNull value."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)

		]

		/// <summary>
		/// Gets or sets the text interpreted as DbNull (Empty) value.
		/// </summary>
		public string NullText
		{
			get
			{
				if ((this.ipps & ParseInfoInheritFlags.NullText) != 0)
				{	// getting from host
					return this.host.GetNullText();
				}
				return this.nullText;
			}
			set
			{
				this.nullText = value == null ? "" : value;
				this.ipps &= ~ParseInfoInheritFlags.NullText;
			}
		}

		
		/// <summary>
		/// Determines whether the <see cref="P:NullText"/> property should be persisted.
		/// </summary>
		/// <returns>True if we are not inheriting and value changed, otherwise - False.</returns>
		protected bool ShouldSerializeNullText()
		{
			return (this.ipps&ParseInfoInheritFlags.NullText)==0 && this.nullText.Length!=0;
		}

		/// <summary>
		/// Resets the <see cref="P:NullText"/> property.
		/// </summary>
		protected void ResetNullText()
		{
			this.nullText = "";
			this.ipps |= ParseInfoInheritFlags.NullText;
		}


		[

		C1Description("ParseInfo.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull)."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)

		]

		/// <summary>
		/// If set, empty input strings shall be interpreted as DBNull values.
		/// </summary>
		public bool EmptyAsNull
		{
			get
			{
				if ((this.ipps & ParseInfoInheritFlags.EmptyAsNull) != 0)
				{	// getting from host
					return this.host.GetEmptyAsNull();
				}
				return this.emptyAsNull;
			}
			set
			{
				this.emptyAsNull = value;
				this.ipps &= ~ParseInfoInheritFlags.EmptyAsNull;
			}
		}
		
        /// <summary>
        /// Determines whether the <see cref="P:EmptyAsNull"/> property should be persisted.
        /// </summary>
        /// <returns>True if we are not inheriting and value changed, otherwise - False.</returns>
        protected bool ShouldSerializeEmptyAsNull()
		{
			return (this.ipps&ParseInfoInheritFlags.EmptyAsNull)==0 && this.emptyAsNull != this.host.GetEmptyAsNull();
		}

		/// <summary>
		/// Resets the <see cref="P:EmptyAsNull"/> property.
		/// </summary>
		protected void ResetEmptyAsNull()
		{
			this.emptyAsNull = this.host.GetEmptyAsNull();
			this.ipps |= ParseInfoInheritFlags.EmptyAsNull;
		}


		[

		C1Description("ParseInfo.ErrorMessage", "Error message shown in the standard message box and/or in the exception."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)

		]

		/// <summary>
		/// The error message shown in the standard message box and/or in the exception.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				if ((this.ipps & ParseInfoInheritFlags.ErrorMessage) != 0)
				{	// getting from host
					return this.host.GetErrorMessage();
				}
				return this.errorMessage;
			}
			set
			{
				this.errorMessage = value == null ? "" : value;
				this.ipps &= ~ParseInfoInheritFlags.ErrorMessage;
			}
		}

        /// <summary>
        /// Determines whether the <see cref="P:ErrorMessage"/> property should be persisted.
        /// </summary>
        /// <returns>True if we are not inheriting and value changed, otherwise - False.</returns>
        protected bool ShouldSerializeErrorMessage()
		{
			return (this.ipps&ParseInfoInheritFlags.ErrorMessage)==0 && !this.errorMessage.EmptyOrNull();
		}
			
        /// <summary>
        /// Resets the <see cref="P:ErrorMessage"/> property.
        /// </summary>
        protected void ResetErrorMessage()
		{
			this.errorMessage = "";
			this.ipps |= ParseInfoInheritFlags.ErrorMessage;
		}


		[
		C1Description("ParseInfo.TrimStart", "If True, leading spaces are removed before parsing."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)

		]

		/// <summary>
		/// If True, leading spaces are removed before parsing.
		/// </summary>
		public bool TrimStart
		{
			get
			{
				if ((this.ipps & ParseInfoInheritFlags.TrimStart) != 0)
				{	// Getting from host
					return this.host.GetTrimStart();
				}
				return this.trimStart;
			}
			set
			{
				this.trimStart = value;
				this.ipps &= ~ParseInfoInheritFlags.TrimStart;
				
				// The host text is reset after the trimming mode changes.
				this.host.Update();
			}
		}

		
		/// <summary>
		/// Determines whether the <see cref="P:TrimStart"/> property should be persisted.
		/// </summary>
		/// <returns>True if we are not inheriting and value changed, otherwise - False.</returns>
		protected bool ShouldSerializeTrimStart()
		{
			return ((this.ipps & ParseInfoInheritFlags.TrimStart) == 0 && this.trimStart != this.host.GetTrimStart());
		}

		/// <summary>
		/// Resets the <see cref="P:TrimStart"/> property.
		/// </summary>
		protected void ResetTrimStart()
		{
			this.trimStart = this.host.GetTrimStart();
			this.ipps |= ParseInfoInheritFlags.TrimStart;
		}


		[

		C1Description("ParseInfo.TrimEnd", "If True, trailing spaces are removed before parsing."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)

		]

		/// <summary>
		/// If True, trailing spaces are removed before parsing.
		/// </summary>
		public bool TrimEnd
		{
			get
			{
				if ((this.ipps & ParseInfoInheritFlags.TrimEnd) != 0)
				{	// Getting from host
					return this.host.GetTrimEnd();
				}
				return this.trimEnd;
			}
			set
			{
				this.trimEnd = value;
				this.ipps &= ~ParseInfoInheritFlags.TrimEnd;
				
				this.host.Update();
			}
		}
		
		/// <summary>
		/// Determines whether the <see cref="P:TrimEnd"/> property should be persisted.
		/// </summary>
		/// <returns>True if we are not inheriting and value changed, otherwise - False.</returns>
		protected bool ShouldSerializeTrimEnd()
		{
			return ((this.ipps & ParseInfoInheritFlags.TrimEnd) == 0 && this.trimEnd != this.host.GetTrimEnd());
		}

		/// <summary>
		/// Resets the <see cref="P:TrimEnd"/> property.
		/// </summary>
		protected void ResetTrimEnd()
		{
			this.trimEnd = this.host.GetTrimEnd();
			this.ipps |= ParseInfoInheritFlags.TrimEnd;
		}


		#endregion

		[
		
		C1Description("ParseInfo.NumberStyle", "Determines the styles (flags) permitted in input strings representing numbers."),
		DefaultValue(NumberStyleFlags.Any),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)

		]
		/// <summary>
		/// Gets or sets styles of the strings that can be parsed.
		/// </summary>
		public NumberStyleFlags NumberStyle
		{
			get { return this.numberStyle; }
			// The value changes only when no validator exists or the validator allows the new
			// flags.
			set	{ if ((this.numberStyleValidator==null) || this.numberStyleValidator.NeedsUpdate(this.numberStyle,value)) this.numberStyle=value; }
		}

		[
		
		C1Description("ParseInfo.DateTimeStyle", "Determines the styles (flags) permitted in input strings representing date/time."),
		DefaultValue(DateTimeStyleFlags.AllowWhiteSpaces),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)

		]
		/// <summary>
		/// Gets or sets styles of the strings that can be parsed.
		/// </summary>
		public DateTimeStyleFlags DateTimeStyle
		{
			get { return this.dateTimeStyle; }
			set	{ if ((this.dateTimeStyleValidator==null) || this.dateTimeStyleValidator.NeedsUpdate(this.dateTimeStyle,value)) this.dateTimeStyle=value; }
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		/// <summary>
		/// Returns the restriction on the underlying data types.
		/// </summary>
		public TypeRestrictionEnum TypeRestriction
		{
			get
			{	// return value of the host
				return host.GetTypeRestriction();
			}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Resets every public property to its default value.
		/// </summary>	
		public void Reset()
		{	// reset current class members
			// Inherit goes through its validator while the other fields are written directly
			// without touching the host text. With every bit set again, those fields matter only
			// once a property is set.
			this.Inherit = ParseInfoInheritFlags.All;
			this.numberStyle = NumberStyleFlags.Any;
			this.dateTimeStyle = DateTimeStyleFlags.AllowWhiteSpaces;
			
			this.customFormat = ""; 
			this.errorMessage = ""; 
			this.caseSensitive = false;			
			this.formatType = FormatTypeEnum.DefaultFormat;
			this.nullText = "";
			this.emptyAsNull = false;
			this.trimStart = false;
			this.trimEnd = true;
		}

		/// <summary>
		/// Checks whether the text is same as NullText (string to represent DBNull values).
		/// </summary>
		/// <param name="text">Text to check.</param>
		/// <param name="culture">Culture.</param>
		/// <returns>True if text is same as NullText.</returns>
		public bool IsTextDbNull(string text, CultureInfo culture)
		{	// trim text
			// Trimming follows the effective TrimStart/TrimEnd settings, so surrounding spaces
			// around NullText still match when trimming is on.
			text = Util.TrimSpaces(text, TrimStart, TrimEnd);
			
			// find zero-length state of both strings
			bool textIsEmpty = text.EmptyOrNull();
			bool nullTextIsEmpty = this.NullText.EmptyOrNull();

			// Empty text counts as null only when EmptyAsNull is set and NullText is empty. With a
			// non-empty NullText, an empty text is never null, even if EmptyAsNull is set.
			if (!( textIsEmpty && EmptyAsNull && nullTextIsEmpty ))
			{	// not null if either one is null, otherwise compare
				// The comparison uses the host culture and ignores case unless CaseSensitive is in
				// effect.
				return !textIsEmpty && !nullTextIsEmpty && culture.CompareInfo.Compare(text, this.NullText, this.CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase) == 0;
			}

			return true;
		}
		
		/// <summary>
		/// Parses fixed formats type.
		/// </summary>
		public decimal ParseFixed(string text, FormatTypeEnum formatType, CultureInfo culture)
		{
			try
			{
				// Each case parses with a fixed NumberStyles set matching its format. Unknown
				// format types fall through to the FormatException after the try.
				switch (formatType)
				{
					case FormatTypeEnum.GeneralNumber:
						// GeneralNumber also allows an exponent, so "1.2E2" parses to 120.
						return Decimal.Parse(text, NumberStyles.Number | NumberStyles.AllowExponent, culture);
					
					case FormatTypeEnum.Currency:
						return Decimal.Parse(text, NumberStyles.Currency, culture);
					
					case FormatTypeEnum.FixedPoint:
						// FixedPoint accepts no group separators and no currency symbol, so
						// "1,000" fails here.
						return Decimal.Parse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, culture);
					
					case FormatTypeEnum.StandardNumber:
						return Decimal.Parse(text, NumberStyles.Number, culture);
					
					case FormatTypeEnum.Percent:
						NumberFormatInfo nfi = culture.NumberFormat;
						string percentSymbol = nfi.PercentSymbol;

						int percentSymCount = percentSymbol.Length;

						// Percent text is always fully trimmed, whatever the TrimStart/TrimEnd
						// settings say.
						text = (text == null) ? "" : text.Trim();
						
						int tlen = text.Length;

						string negSign = nfi.NegativeSign;
						int signCount = negSign.Length;

						CompareInfo cmpinfo = culture.CompareInfo;
						
						int sta;
						int end;
						int patt;
						bool extraPatt = false;
						
						
						// Processing first case: '%' before text
						if (tlen > signCount && cmpinfo.Compare(text, 0, signCount, negSign, 0, signCount) == 0)
						{	// negative sign the first, pass next
							sta = signCount;
							end = tlen - signCount;
							
							// be attentive, we're changing sign of number on the way
							patt = nfi.PercentNegativePattern;
							extraPatt = true;
						}
						else
						{
							sta = 0;
							end = tlen;
							
							patt = nfi.PercentPositivePattern;
						}
						
						
						// Checking percent symbol only if there is some chars left
						if (end > percentSymCount)
						{
							// Patterns 0 and 1 put the symbol after the number and pattern 2
							// before it. Any other pattern leaves the symbol in place, so
							// decimal.Parse must reject or accept it. For example, "-12.5%" with a
							// one-char sign and pattern 0: sta=1, end=5, the trailing "%" gives
							// end=4, Substring(1,4)="12.5", which is 12.5/100=0.125 and is
							// returned as -0.125.
							if (patt == 0 || patt == 1)
							{	// removing symbol from end, as cutting end
								if (cmpinfo.Compare(text, sta + end - percentSymCount, percentSymCount, percentSymbol, 0, percentSymCount) == 0)
								{
									end -= percentSymCount;
								}
							}
							else if (patt == 2)
							{	// removing symbol from start, as moving start
								if (cmpinfo.Compare(text, sta, percentSymCount, percentSymbol, 0, percentSymCount) == 0)
								{
									sta += percentSymCount;
									end -= percentSymCount;
								}
							}
						}

						// Checking if percent settings are the same as number settings
						decimal val;
						if (nfi.PercentDecimalSeparator != nfi.NumberDecimalSeparator
							|| nfi.PercentGroupSeparator != nfi.NumberGroupSeparator)
						{	// there is some difference, make copy and substitute
							// Percent separators can differ from number separators in some
							// cultures, so they are mapped to the number ones on a copy before
							// parsing with NumberStyles.Number. The original text stays untouched
							// for the error message.
							StringBuilder sb = new StringBuilder(text.Substring(sta, end));
							sb.Replace(nfi.PercentDecimalSeparator, nfi.NumberDecimalSeparator);
							sb.Replace(nfi.PercentGroupSeparator, nfi.NumberGroupSeparator);

							// The value is returned as a fraction, so "50%" yields 0.5, not 50.
							val = decimal.Parse(sb.ToString(), NumberStyles.Number, culture) / 100;	// divide to return percent correctly
						}
						else
						{	// make substring and parse
							val = decimal.Parse(text.Substring(sta, end), NumberStyles.Number, culture) / 100;	// divide to return percent correctly
						}
						
						// This only undoes the sign stripped above. A sign the culture places
						// elsewhere is left for decimal.Parse.
						return extraPatt ? val * -1 : val;	// returning negative value if there was '-' sign before
					
					default:
						break;
				}
			}
			catch (Exception exc)
			{
				// The inner exception message is appended to the localized template. The text, the
				// target type and the format type are passed as its format arguments.
				String s = GaldaZoStrings.errParsingFormatTypeError + " (" + exc.Message + ")"; 
				throw new FormatException(String.Format(CultureInfo.CurrentCulture, s, text, typeof(decimal), formatType));
			}

			throw new FormatException(String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, typeof(decimal), formatType));
		}
		
		private bool ParseFixedValid(FormatTypeEnum formatType)
		{
			if (formatType == FormatTypeEnum.Currency || 
				formatType == FormatTypeEnum.FixedPoint || 
				formatType == FormatTypeEnum.StandardNumber || 
				formatType == FormatTypeEnum.Percent)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Parses floating point format types.
		/// </summary>
		public double ParseFloat(string text, FormatTypeEnum formatType, CultureInfo culture)
		{
			try
			{
				if (formatType == FormatTypeEnum.GeneralNumber || 
					formatType == FormatTypeEnum.Scientific || 
					formatType == FormatTypeEnum.RoundTrip)
				{
					// NumberStyles.Float allows an exponent and a decimal point but no group
					// separators, so "1,000" fails.
					return Double.Parse(text, NumberStyles.Float, culture);  
				}
			}
			catch (Exception exc)
			{
				String s = GaldaZoStrings.errParsingFormatTypeError + " (" + exc.Message + ")"; 
				throw new FormatException(String.Format(CultureInfo.CurrentCulture, s, text, typeof(double), formatType));
			}

			throw new FormatException(String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, typeof(double), formatType));
		}

		private bool ParseFloatValid(FormatTypeEnum formatType)
		{
			if (formatType == FormatTypeEnum.Scientific || 
				formatType == FormatTypeEnum.RoundTrip)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Parses the integer format types.
		/// </summary>
		public Int64 ParseInteger(string text, FormatTypeEnum formatType, CultureInfo culture)
		{
			try 
			{
				switch (formatType)
				{
					case FormatTypeEnum.GeneralNumber:
					case FormatTypeEnum.Integer:
						return Int64.Parse(text, NumberStyles.Integer, culture); 
					
					case FormatTypeEnum.Hexadecimal:
						// HexNumber accepts digits only, without a "0x" prefix or sign.
						return Int64.Parse(text, NumberStyles.HexNumber, culture);
				}
			}
			catch (Exception exc)
			{
				String s = GaldaZoStrings.errParsingFormatTypeError + " (" + exc.Message + ")"; 
				throw new FormatException(String.Format(CultureInfo.CurrentCulture, s, text, typeof(Int64), formatType));
			}

			throw new FormatException(String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, typeof(Int64), formatType));
		}
		
		private bool ParseIntegerValid(FormatTypeEnum formatType)
		{
			if (formatType == FormatTypeEnum.Integer || 
				formatType == FormatTypeEnum.Hexadecimal)
			{
				return true;
			}
			return false;

		}

		
		/// <summary>
		/// Parses the boolean format types.
		/// </summary>
		public bool ParseBoolean(string text, FormatTypeEnum formatType, CultureInfo culture)
		{
			try
			{
				bool result;

				switch (formatType)
				{
					case FormatTypeEnum.YesNo :
					
						// The Yes/No and On/Off literals come from localized strings, so accepted
						// input depends on the UI language resources, while TrueFalse uses the
						// invariant Boolean strings.
						if (ParseBooleanStringEquality(text, GaldaZoStrings.strFormatYesNo_Yes, GaldaZoStrings.strFormatYesNo_No, culture, out result))
						{
							return result;
						}
						break;
					
					case FormatTypeEnum.TrueFalse :
						if (ParseBooleanStringEquality(text, Boolean.TrueString, Boolean.FalseString, culture, out result))
						{
							return result;
						}
						break;
					
					case FormatTypeEnum.OnOff:
						if (ParseBooleanStringEquality(text, GaldaZoStrings.strFormatOnOff_On, GaldaZoStrings.strFormatOnOff_Off, culture, out result))
						{
							return result;
						}
						break;
				}
			}
			catch (Exception exc)
			{
				String s = GaldaZoStrings.errParsingFormatTypeError + " (" + exc.Message + ")"; 
				throw new FormatException(String.Format(CultureInfo.CurrentCulture, s, text, typeof(bool), formatType));
			}

			throw new FormatException(String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, typeof(bool), formatType));
		}

		private bool ParseBooleanValid(FormatTypeEnum formatType)
		{
			if (formatType == FormatTypeEnum.YesNo || 
				formatType == FormatTypeEnum.TrueFalse ||
				formatType == FormatTypeEnum.OnOff)
			{
				return true;
			}
			return false;

		}
		
		private bool ParseBooleanStringEquality(string text, string literal1, string literal2, CultureInfo culture, out bool result)
		{	
			CompareInfo cmpinfo = culture.CompareInfo;

			CompareOptions compareOptions = this.CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase;

			if (!text.EmptyOrNull() && literal1 != null && literal2 != null)
			{
				int textLen = text.Length;
				int literal1Len = literal1.Length;
				int literal2Len = literal2.Length;

				// A literal can be applied only if the text is not longer than it.
				if (textLen <= literal1Len || textLen <= literal2Len)
				{	// A text that fits both literals whose starts are equal is ambiguous.
					// If the text length fits both literals and their prefixes of that length are
					// equal, the input is ambiguous and neither literal is chosen. For example,
					// with "On"/"Off", "O" fails while "Of" gives false.
					if (textLen > literal1Len || textLen > literal2Len 
						|| cmpinfo.Compare(literal1, 0, textLen, literal2, 0, textLen, compareOptions) != 0)
					{
						if (textLen <= literal1Len && cmpinfo.Compare(text, 0, textLen, literal1, 0, textLen, compareOptions) == 0)
						{
							result = true;
							return true;
						}

						if (textLen <= literal2Len && cmpinfo.Compare(text, 0, textLen, literal2, 0, textLen, compareOptions) == 0)
						{
							result = false;
							return true;
						}
					}
				}
			}

			// The false return means the text matched neither literal (or was empty), and the
			// caller raises the error. The result value here is meaningless.
			result = false;
			return false;
		}
		
		/// <summary>
		/// Parses the DateTime format types..
		/// </summary>
		public DateTime ParseDateTime(string text, FormatTypeEnum formatType, CultureInfo culture)
		{
			// The DateTimeStyleFlags value is cast straight to DateTimeStyles, so both enums must
			// keep matching bit values.
			DateTimeStyles dateTimeStyle = (DateTimeStyles)this.DateTimeStyle;
			try
			{
				switch (formatType)
				{
					case FormatTypeEnum.GeneralDate:
						return DateTime.ParseExact(text, "g", culture, dateTimeStyle);

					case FormatTypeEnum.LongDate:
						return DateTime.ParseExact(text, "D", culture, dateTimeStyle);
					
					case FormatTypeEnum.MediumDate:
						// MediumDate and MediumTime use fixed custom patterns rather than culture
						// standard formats.
						return DateTime.ParseExact(text, "dd-MMM-yy", culture, dateTimeStyle);
					
					case FormatTypeEnum.ShortDate:
						return DateTime.ParseExact(text, "d", culture, dateTimeStyle);
					
					case FormatTypeEnum.LongTime:
						return DateTime.ParseExact(text, "T", culture, dateTimeStyle);
					
					case FormatTypeEnum.MediumTime:
						return DateTime.ParseExact(text, "hh:mm tt", culture, dateTimeStyle);
					
					case FormatTypeEnum.ShortTime:
						return DateTime.ParseExact(text, "t", culture, dateTimeStyle);
					
					case FormatTypeEnum.LongDateShortTime:
						return DateTime.ParseExact(text, "f", culture, dateTimeStyle);
					
					case FormatTypeEnum.LongDateLongTime:
						return DateTime.ParseExact(text, "F", culture, dateTimeStyle);
					
					case FormatTypeEnum.ShortDateShortTime:
						// ShortDateShortTime uses the same "g" pattern as GeneralDate.
						return DateTime.ParseExact(text, "g", culture, dateTimeStyle);
					
					case FormatTypeEnum.ShortDateLongTime:
						return DateTime.ParseExact(text, "G", culture, dateTimeStyle);
					
					case FormatTypeEnum.MonthAndDay:
						return DateTime.ParseExact(text, "m", culture, dateTimeStyle);
					
					case FormatTypeEnum.DateAndTimeGMT:
						return DateTime.ParseExact(text, "r", culture, dateTimeStyle);
					
					case FormatTypeEnum.DateTimeSortable:
						return DateTime.ParseExact(text, "s", culture, dateTimeStyle);
					
					case FormatTypeEnum.GMTSortable:
						return DateTime.ParseExact(text, "u", culture, dateTimeStyle);
					
					case FormatTypeEnum.LongDateTimeGMT:
						return DateTime.ParseExact(text, "U", culture, dateTimeStyle);
					
					case FormatTypeEnum.YearAndMonth:
						return DateTime.ParseExact(text, "y", culture, dateTimeStyle);
				}
			}
			catch (Exception exc)
			{
				String s = GaldaZoStrings.errParsingFormatTypeError + " (" + exc.Message + ")"; 
				throw new FormatException(String.Format(CultureInfo.CurrentCulture, s, text, typeof(DateTime), formatType));
			}

			throw new FormatException(String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, typeof(DateTime), formatType));
		}
		
		private bool ParseDateTimeValid(FormatTypeEnum formatType)
		{
			// all date/time format types
			if (formatType >= FormatTypeEnum.GeneralDate && formatType <= FormatTypeEnum.YearAndMonth)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region Principial Parsing Method
		/// <summary>
		/// Parses the text to an object of the specified type. All the public properties are taken into account.
		/// </summary>
		/// <param name="text">Text to parse.</param>
		/// <param name="destinationType">Desired type.</param>
		/// <param name="result">Resulting object.</param>
		/// <param name="errorInfo">Error information object. Can be specified as null.</param>
		/// <returns>True if parsing to the specified type was successfull.</returns>
		public bool Parse(string text, Type destinationType, out object result, ErrorInfo errorInfo)
		{
			// Set DbNull as default return value
			result = DBNull.Value;
			// Culture and format type are read once, so all parsing in this call uses one
			// consistent setting even if the host changes them from inside a handler.
			CultureInfo culture = this.host.GetCultureInfo();
			FormatTypeEnum formatType = FormatType;

			try
			{
				// NullText and empty text are checked before trimming and the custom event. A text
				// recognized as null skips all type conversion: result stays DBNull.Value, the
				// post-parse handler still runs, and the method returns true.
				if (!IsTextDbNull(text, culture))
				{
					// Trim text
					text = text != null ? Util.TrimSpaces(text, TrimStart, TrimEnd) : "";
					
					// Invoke custom parsing event.
					if (formatType == FormatTypeEnum.UseEvent)
					{
						ParseEventArgs ea = new ParseEventArgs(text, destinationType, result, errorInfo, this, this.host);
						parseHandler(ea);
						
						if (ea.Succeeded)
						{
							result = ea.Value;
							this.postParseHandler(ea);
						}
						else
						{
							if (errorInfo != null && errorInfo.ErrorMessage.EmptyOrNull())
							{
								errorInfo.ErrorMessage = GaldaZoStrings.errParsingError;
							}
						}
						// This return bypasses the shared post-parse notification at the end of
						// the try block, so that handler is not invoked twice.
						return ea.Succeeded;
					}

					// Parse according to object type and format type.
					if (destinationType.Equals(typeof(bool)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = Boolean.Parse(text);
								break;

							case FormatTypeEnum.CustomFormat:
								// The custom boolean format is split at the first '|' into the
								// true and false literals, e.g. "Ja|Nein". Without a '|', or when
								// the text matches neither literal, the result is a format error.
								string customFormat = CustomFormat;
								if (!customFormat.EmptyOrNull())
								{
									// look for '|' separator
									int sepPos = customFormat.IndexOf('|');
									bool boolResult;
									if (sepPos != -1 &&
										ParseBooleanStringEquality(text,
										customFormat.Substring(0, sepPos),
										customFormat.Substring(sepPos + 1),
										culture, out boolResult))
									{
										result = boolResult;
										break;
									}
									// The goto leaves the try block, so this FormatException is
									// thrown after the catch and reaches the caller instead of
									// being turned into a false return.
									goto lblError;
								}
								else
								{	// If customFormat is not set we can perform simple Parse like in DefaultFormat.
									result = Boolean.Parse(text);
								}
								break;

							default:
								// GeneralNumber is routed per destination type: through ParseFloat
								// for bool, char, double, float and DateTime, through ParseFixed
								// for decimal, and through ParseInteger for integer types.
								// ParseFixedValid and ParseFloatValid leave it out so each branch
								// can choose.
								if (ParseFixedValid(formatType))
								{
									result = Convert.ToBoolean(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseFloatValid(formatType))
								{
									result = Convert.ToBoolean(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseIntegerValid(formatType))
								{
									result = Convert.ToBoolean(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
                                else if (ParseBooleanValid(formatType))
                                {
                                    result = ParseBoolean(text, formatType, culture);
                                }
                                else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToBoolean(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}

								break;
						}
					}
					else if (destinationType.Equals(typeof(byte)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = Byte.Parse(text, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								// Custom numeric parsing reads the numberStyle field directly, not
								// the DateTimeStyle-like inherited values, and casts the flags
								// straight to NumberStyles. The flag values must therefore stay
								// bit-compatible.
								result = Byte.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;

							default:

								if (ParseFixedValid(formatType))
								{
									result = Convert.ToByte(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseFloatValid(formatType))
								{
									result = Convert.ToByte(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseIntegerValid(formatType))
								{
									result = Convert.ToByte(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToByte(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToByte(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}
								break;
						}
					}
					else if (destinationType.Equals(typeof(sbyte)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = SByte.Parse(text, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = SByte.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;

							default:
								if (ParseFixedValid(formatType))
								{
									result = Convert.ToSByte(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseFloatValid(formatType))
								{
									result = Convert.ToSByte(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseIntegerValid(formatType))
								{
									result = Convert.ToSByte(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToSByte(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToSByte(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}

								break;
						}
					}
					else if (destinationType.Equals(typeof(char)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = Char.Parse(text);
								break;

							default:
								if (ParseFixedValid(formatType))
								{
									result = Convert.ToChar(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseFloatValid(formatType))
								{
									result = Convert.ToChar(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseIntegerValid(formatType))
								{
									result = Convert.ToChar(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToChar(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToChar(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}
								break;
						}
					}
					else if (destinationType.Equals(typeof(DateTime)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = DateTime.Parse(text, culture, (DateTimeStyles)this.DateTimeStyle);
								break;
							
							case FormatTypeEnum.CustomFormat:

								// For custom format type there may be some different cases.
								// 1) If formatting information is not specified we'll treat strings as usually parsing it to nearest form with DateTime.Parse.
								if (this.CustomFormat.EmptyOrNull())
								{
									result = DateTime.Parse(text, culture, (DateTimeStyles)this.DateTimeStyle);										
								}
                                else
                                {  
                                    // 2) Otherwise the custom format may hold several patterns separated by '|'.
                                    string[] multCustomFormats = this.CustomFormat.Split('|');
                                    
                                    result = DateTime.ParseExact(text, multCustomFormats, culture, (DateTimeStyles)this.DateTimeStyle);
                                }

                                break;
                                
                            default:

						        if (ParseFixedValid(formatType))
						        {
							        result = Convert.ToDateTime(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
						        }
						        else if (formatType == FormatTypeEnum.GeneralNumber || ParseFloatValid(formatType)) 
						        {
							        result = Convert.ToDateTime(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);	
						        }
						        else if (ParseIntegerValid(formatType))
						        {
							        result = Convert.ToDateTime(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);	
						        }
						        else if (ParseBooleanValid(formatType))
						        {
							        result = Convert.ToDateTime(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
						        }
						        else if (ParseDateTimeValid(formatType))
						        {
							        result = ParseDateTime(text, formatType, culture);	
						        }
						        else
						        {
							        goto lblError;
						        }

								break;
						}
					}
					else if (destinationType.Equals(typeof(decimal)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = Decimal.Parse(text, NumberStyles.Any, culture);
								break;

							case FormatTypeEnum.CustomFormat:
								result = Decimal.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;
							
							default:
								// For decimal targets GeneralNumber goes through ParseFixed, which
								// accepts exponents, so "1.5E3" yields 1500 without a round trip
								// through double.
								if (formatType == FormatTypeEnum.GeneralNumber || ParseFixedValid(formatType))
								{
									result = ParseFixed(text, formatType, culture);
								}
								else if (ParseFloatValid(formatType))
								{
									result = Convert.ToDecimal(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseIntegerValid(formatType))
								{
									result = Convert.ToDecimal(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToDecimal(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToDecimal(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}
								break;
						}
					}
					else if (destinationType.Equals(typeof(double)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = Double.Parse(text, NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = Double.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;
							
							default:
								if (ParseFixedValid(formatType))
								{
									result = Convert.ToDouble(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseFloatValid(formatType))
								{
									result = ParseFloat(text, formatType, culture);
								}
								else if (ParseIntegerValid(formatType))
								{
									result = Convert.ToDouble(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToDouble(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToDouble(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}
								
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.Guid)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								// Guid, TimeSpan, Uri, string and object accept only
								// DefaultFormat. Every other format type ends in the
								// FormatException at the error label.
								result = new Guid(text);
								break;

							default:
								goto lblError;
						}
					}
					else if (destinationType.Equals(typeof(Int16)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = Int16.Parse(text, NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = Int16.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;
							
							default:
								if (ParseFixedValid(formatType))
								{
									result = Convert.ToInt16(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseFloatValid(formatType))
								{
									result = Convert.ToInt16(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseIntegerValid(formatType))
								{
									result = Convert.ToInt16(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToInt16(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToInt16(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}
							
								break;
						}
					}
					else if (destinationType.Equals(typeof(UInt16)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = UInt16.Parse(text, NumberStyles.Any, culture);
								break;

							case FormatTypeEnum.CustomFormat:
								result = UInt16.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;

							default:

								if (ParseFixedValid(formatType))
								{
									result = Convert.ToUInt16(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseFloatValid(formatType))
								{
									result = Convert.ToUInt16(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseIntegerValid(formatType))
								{
									result = Convert.ToUInt16(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToUInt16(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToUInt16(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}
								break;
						}
					}
					else if (destinationType.Equals(typeof(Int32)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = Int32.Parse(text, NumberStyles.Any, culture);
								break;

							case FormatTypeEnum.CustomFormat:
								result = Int32.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;

							default:
								if (ParseFixedValid(formatType))
								{
									result = Convert.ToInt32(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseFloatValid(formatType))
								{
									result = Convert.ToInt32(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseIntegerValid(formatType))
								{
									result = Convert.ToInt32(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToInt32(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToInt32(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}
							
								break;
						}
					}
					else if (destinationType.Equals(typeof(UInt32)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = UInt32.Parse(text, NumberStyles.Any, culture);
								break;

							case FormatTypeEnum.CustomFormat:
								result = UInt32.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;

							default:

								if (ParseFixedValid(formatType))
								{
									result = Convert.ToUInt32(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseFloatValid(formatType))
								{
									result = Convert.ToUInt32(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseIntegerValid(formatType))
								{
									result = Convert.ToUInt32(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToUInt32(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToUInt32(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}

								break;
						}
					}
					else if (destinationType.Equals(typeof(Int64)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = Int64.Parse(text, NumberStyles.Any, culture);
								break;

							case FormatTypeEnum.CustomFormat:
								result = Int64.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;
							
							default:
								if (ParseFixedValid(formatType))
								{
									result = Convert.ToInt64(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseFloatValid(formatType))
								{
									result = Convert.ToInt64(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseIntegerValid(formatType))
								{
									result = ParseInteger(text, formatType, culture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToInt64(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToInt64(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}
								
								break;
						}
					}
					else if (destinationType.Equals(typeof(UInt64)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = UInt64.Parse(text, NumberStyles.Any, culture);
								break;

							case FormatTypeEnum.CustomFormat:
								result = UInt64.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;

							default:
								if (ParseFixedValid(formatType))
								{
									result = Convert.ToUInt64(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseFloatValid(formatType))
								{
									result = Convert.ToUInt64(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseIntegerValid(formatType))
								{
									result = Convert.ToUInt64(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToUInt64(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToUInt64(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}

								break;
						}
					}
					else if (destinationType.Equals(typeof(object)) || destinationType.Equals(typeof(string)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = text;
								break;
						
							default:
								goto lblError;
						}
					}
					else if (destinationType.Equals(typeof(float)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = float.Parse(text, NumberStyles.Any, culture);
								break;

							case FormatTypeEnum.CustomFormat:
								result = float.Parse(text, (NumberStyles)this.numberStyle, culture);
								break;
							
							default:
								if (ParseFixedValid(formatType))
								{
									result = Convert.ToSingle(ParseFixed(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (formatType == FormatTypeEnum.GeneralNumber || ParseFloatValid(formatType))
								{
									result = Convert.ToSingle(ParseFloat(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseIntegerValid(formatType))
								{
									result = Convert.ToSingle(ParseInteger(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseBooleanValid(formatType))
								{
									result = Convert.ToSingle(ParseBoolean(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else if (ParseDateTimeValid(formatType))
								{
									result = Convert.ToSingle(ParseDateTime(text, formatType, culture), CultureInfo.InvariantCulture);
								}
								else
								{
									goto lblError;
								}
								
								break;
						}
					}
						// Other standard types.
					else if (destinationType.Equals(typeof(TimeSpan)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = TimeSpan.Parse(text);
								break;
							
							default:
								goto lblError;
						}
					}
					else if (destinationType.Equals(typeof(Uri)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = new Uri(text);
								break;
							
							default:
								goto lblError;
						}
					}
					else
					{
						// Types without a branch of their own fall back to their TypeDescriptor
						// converter. Its exceptions are caught below and turn into a false return.
						result = TypeDescriptor.GetConverter(destinationType).ConvertFromString(null, culture, text);
					}
				}
				
				// Notify post-parse handler
				this.postParseHandler(new ParseEventArgs(text, destinationType, result, errorInfo, this, this.host));
				
				return true;
			}
			catch (Exception exc)
			{
				// Every exception inside the try, including those thrown by the event handlers, is
				// reported through errorInfo, never rethrown. The exception text is appended to
				// either the caller's message or the generic one.
				if (errorInfo != null)
				{
					if (errorInfo.ErrorMessage.EmptyOrNull())
					{
						errorInfo.ErrorMessage = GaldaZoStrings.errParsingError;
					}
					errorInfo.ErrorMessage = errorInfo.ErrorMessage + " (" + exc.Message + ")";
				}
				return false;
			}

			// Reached only through goto from the branches above, i.e. for a format type the
			// destination type does not support.
			lblError: ;
			throw new FormatException(String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, destinationType, formatType));
		}

		#endregion
	}
}
